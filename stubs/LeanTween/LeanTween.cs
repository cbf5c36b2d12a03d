// Stand-in for the LeanTween plug-in: real linear tweens advanced every frame on scaled time; not the real plug-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, once, clamp, pingPong }

public class LTDescr
{
	internal GameObject target;
	internal Func<Transform, Vector3> read;
	internal Action<Transform, Vector3> write;
	internal Vector3 from, to;
	internal float time, passed, delay;
	internal bool begun;
	internal int loops = -1;
	internal LeanTweenType loopType = LeanTweenType.once;
	internal Action onComplete;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setLoopType(LeanTweenType loopType) { this.loopType = loopType; return this; }
	public LTDescr setLoopCount(int loopCount) { loops = loopCount; return this; }
	public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject go, float time, Vector3 to, Func<Transform, Vector3> read, Action<Transform, Vector3> write)
	{
		LTDescr d = new LTDescr { target = go, time = time, to = to, read = read, write = write };
		tweens.Add(d);
		return d;
	}

	static LTDescr Axis(GameObject go, float to, float time, int axis, bool local)
	{
		Vector3 v = Vector3.zero;
		v.x = to;
		return Add(go, time, v, t => { Vector3 p = local ? t.localPosition : t.position; return new Vector3(axis == 0 ? p.x : p.y, 0, 0); },
			(t, x) => { Vector3 p = local ? t.localPosition : t.position; if (axis == 0) p.x = x.x; else p.y = x.x; if (local) t.localPosition = p; else t.position = p; });
	}

	public static LTDescr moveX(GameObject go, float to, float time) { return Axis(go, to, time, 0, false); }
	public static LTDescr moveY(GameObject go, float to, float time) { return Axis(go, to, time, 1, false); }
	public static LTDescr moveLocalY(GameObject go, float to, float time) { return Axis(go, to, time, 1, true); }
	public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(go, time, to, t => t.localScale, (t, v) => t.localScale = v); }

	public static LTDescr scaleX(GameObject go, float to, float time)
	{
		return Add(go, time, new Vector3(to, 0, 0), t => new Vector3(t.localScale.x, 0, 0), (t, v) => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z));
	}

	public static LTDescr rotateZ(GameObject go, float to, float time)
	{
		return Add(go, time, new Vector3(to, 0, 0), t => new Vector3(t.eulerAngles.z, 0, 0), (t, v) => t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, v.x));
	}

	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return Add(go, time, to, t => t.localEulerAngles, (t, v) => t.localEulerAngles = v); }

	public static bool isTweening(GameObject go) { return tweens.Any(d => d.target == go); }

	public static LTDescr description(LTDescr d) { return d; }

	internal static void Clear() { tweens.Clear(); }

	/// <summary>One frame of every tween: the start value is read when it begins, after its delay.</summary>
	internal static void Advance()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.target == null)
			{
				tweens.Remove(d);
				continue;
			}
			float dt = Time.deltaTime;
			if (d.delay > 0f)
			{
				d.delay -= dt;
				if (d.delay > 0f) continue;
				dt = -d.delay;
			}
			if (!d.begun)
			{
				d.begun = true;
				d.from = d.read(d.target.transform);
			}
			d.passed += dt;
			float ratio = d.time > 0f ? Mathf.Clamp01(d.passed / d.time) : 1f;
			d.write(d.target.transform, Vector3.Lerp(d.from, d.to, ratio));
			if (ratio < 1f) continue;
			// Only pingPong repeats here. LeanTween's clamp loop type, which restarts from the
			// start value, is not honoured, so the tween ends after one pass.
			if (d.loopType == LeanTweenType.pingPong && d.loops != 1)
			{
				if (d.loops > 1) d.loops--;
				Vector3 swap = d.from;
				d.from = d.to;
				d.to = swap;
				d.passed = 0f;
				continue;
			}
			tweens.Remove(d);
			if (d.onComplete != null) d.onComplete();
		}
	}
}
