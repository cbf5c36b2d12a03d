using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the host's reset with the scripts' statics back at their initial values,
/// the config address on a local server that answers nothing, and the build's scenes listed.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly string emptyConfigUrl = ServeEmpty();

	static string ServeEmpty()
	{
		Program.ServeConfig("");
		return MatchConfig.configUrl;
	}

	static readonly List<Tuple<FieldInfo, object>> initial = typeof(InGameMenu).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => Tuple.Create(f, Copy(f.GetValue(null)))).ToList();

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		return value is IList ? Activator.CreateInstance(value.GetType(), value) : value;
	}

	protected GameTest()
	{
		Host.Reset();
		foreach (Tuple<FieldInfo, object> f in initial) f.Item1.SetValue(null, Copy(f.Item2));
		MatchConfig.configUrl = emptyConfigUrl;
		Scenes.extra = null;
		Host.SetScenes(TitleScene.BuildScenes(Scenes.LevelMap, Scenes.Level));
	}

	/// <summary>No script may have thrown during the test.</summary>
	public void Dispose()
	{
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Error:") && l.Contains("Exception"));
	}

	protected static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	protected static void Tap(string name) { Find<tk2dUIItem>(name).SimulateClick(); Host.Step(); }
	protected static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }

	protected static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + ", was " + actual);
	}

	/// <summary>Starts the loaded level: Okay on its instruction, then Right arrow held for the given seconds.</summary>
	protected static void Ride(float seconds = 2f)
	{
		Host.Step();
		Tap("Okay");
		Host.Press(KeyCode.RightArrow);
		Host.Run(seconds);
		Host.Release(KeyCode.RightArrow);
	}

	/// <summary>Steps frames while waiting in real time for what arrives over HTTP.</summary>
	protected static void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) {
			Host.Step();
			System.Threading.Thread.Sleep(10);
		}
		Assert.True(done());
	}

	protected static void Load(int level)
	{
		Application.LoadLevel(level);
		Host.Step();
	}
}

/// <summary>A tap's target in tests: counts the methods that reach it.</summary>
public class Receiver : MonoBehaviour
{
	public int yes, no;
	void Yes() { yes++; }
	void No() { no++; }
}
