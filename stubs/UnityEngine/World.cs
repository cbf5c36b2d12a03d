// Stand-in for the Unity player loop: the scene's objects, messages, frames, coroutines, trigger overlaps, destroys, level loads and Instantiate; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		/// <summary>Answers of the service stand-ins, delivered on the next frame as a real service answers later.</summary>
		internal static List<Action> later = new List<Action>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, object> javaAnswers = new Dictionary<string, object>();
		internal static List<string> log = new List<string>();
		internal static bool buildingPrefab, inFrame;
		internal static List<Component> held;
		internal static int pendingLoad = -1, frame;
		internal static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

		internal static void Write(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = go;
			go.components.Add(c);
			if (go.inScene) components.Add(c);
			return c;
		}

		internal static void Arrive(Component c)
		{
			if (!c.owner.inScene) return;
			if (held != null) held.Add(c);
			else if (c.owner.activeInHierarchy) Wake(c);
		}

		static bool IsEnabled(Component c) { Behaviour b = c as Behaviour; return b == null || b.enabled; }

		static void Wake(Component c)
		{
			if (c.Dead) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", false, null);
			}
			if (!c.Dead && IsEnabled(c) && !c.onEnableCalled && c.owner.activeInHierarchy)
			{
				c.onEnableCalled = true;
				Send(c, "OnEnable", false, null);
			}
		}

		static void Sleep(Component c)
		{
			if (!c.onEnableCalled) return;
			c.onEnableCalled = false;
			Send(c, "OnDisable", false, null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (held != null || !go.inScene) return;
			foreach (GameObject g in Tree(go).ToList())
				foreach (Component c in g.components.ToArray())
					if (!nowActive) Sleep(c);
					else if (g.activeInHierarchy) Wake(c);
		}

		internal static void EnableChanged(Behaviour b)
		{
			if (held != null || !b.owner.inScene || !b.awoken || b.Dead) return;
			if (b.enabled && b.owner.activeInHierarchy) Wake(b);
			else Sleep(b);
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				methods[key] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls the method on one component: with a value, a one-parameter method that takes it, else a parameterless one.</summary>
		static bool Send(Component c, string name, bool hasValue, object value)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			MethodInfo one = !hasValue ? null : ms.FirstOrDefault(m => m.GetParameters().Length == 1 &&
				(value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			MethodInfo none = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (one == null && none == null) return false;
			try
			{
				if (one != null) one.Invoke(c, new object[] { value });
				else none.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Exception x = e.InnerException;
				Write("Error: " + x.GetType().Name + ": " + x.Message + " at " + (x.StackTrace ?? "").Split('\n')[0].Trim());
			}
			return true;
		}

		internal static void Send(GameObject go, string name, bool hasValue, object value, bool requireReceiver)
		{
			int receivers = 0;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Send(c, name, hasValue, value)) receivers++;
			if (receivers == 0 && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool Live(Component c) { return c.awoken && !c.Dead && IsEnabled(c) && c.owner.activeInHierarchy; }

		static void Broadcast(string message)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && c.started && Live(c)) Send(c, message, false, null);
		}

		internal static void Step(float dt)
		{
			inFrame = true;
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.started && Live(c))
				{
					c.started = true;
					Send(c, "Start", false, null);
				}
			Broadcast("Update");
			foreach (Coroutine co in coroutines.ToArray()) if (!co.atEndOfFrame) Resume(co);
			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action answer in answers) answer();
			LeanTween.Advance();
			Broadcast("LateUpdate");
			// Trigger callbacks are sent here, after LateUpdate, while Unity delivers them in its
			// physics step before Update.
			Triggers();
			foreach (Coroutine co in coroutines.ToArray()) if (co.atEndOfFrame) Resume(co);
			DestroyDue();
			Input.down.Clear();
			inFrame = false;
			if (pendingLoad >= 0)
			{
				int level = pendingLoad;
				pendingLoad = -1;
				Load(level);
			}
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		static void Resume(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.Dead || !co.owner.gameObject.activeInHierarchy)
			{
				co.done = true;
				coroutines.Remove(co);
			}
			else if ((co.atEndOfFrame || co.frame != frame) && Time.time >= co.resumeAt) StepCoroutine(co);
		}

		internal static void StepCoroutine(Coroutine co)
		{
			co.frame = frame;
			co.atEndOfFrame = false;
			co.resumeAt = 0;
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch (Exception x) { Write("Error: " + x.GetType().Name + ": " + x.Message); }
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			// Any other yielded value, including a nested Coroutine, an IEnumerator or a WWW, only
			// waits one frame here; Unity waits for that coroutine to finish or that download to
			// complete.
			object wait = co.routine.Current;
			if (wait is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
			co.atEndOfFrame = wait is WaitForEndOfFrame;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
			return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
		}

		/// <summary>Sends OnTriggerEnter(other) to both objects of each pair that begins to overlap, one of them a trigger, on different roots.</summary>
		static void Triggers()
		{
			List<Collider> cols = components.OfType<Collider>().Where(c => !c.Dead && c.enabled && c.owner.activeInHierarchy).ToList();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Tuple<Collider, Collider>> entered = new List<Tuple<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Only OnTriggerEnter is ever sent, never OnTriggerStay or OnTriggerExit, no
					// Rigidbody is needed, and overlap is tested on axis-aligned Min/Max boxes;
					// Unity needs a Rigidbody on one side of the pair.
					if ((!a.isTrigger && !b.isTrigger) || a.transform.root == b.transform.root || !Overlap(a, b)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			touching = now;
			foreach (Tuple<Collider, Collider> pair in entered)
			{
				Send(pair.Item1.gameObject, "OnTriggerEnter", true, pair.Item2, false);
				Send(pair.Item2.gameObject, "OnTriggerEnter", true, pair.Item1, false);
			}
		}

		/// <summary>
		/// Components only receive OnDisable, through Sleep, and OnDestroy is never sent; Unity
		/// calls OnDestroy on each destroyed MonoBehaviour that has been awoken.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.Dead) return;
			GameObject go = obj as GameObject;
			if (go == null && !(obj is Component))
			{
				obj.destroyed = true;
				return;
			}
			if (go == null)
			{
				Component c = (Component)obj;
				Sleep(c);
				c.destroyed = true;
				c.owner.components.Remove(c);
				components.Remove(c);
				return;
			}
			List<GameObject> tree = Tree(go).ToList();
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray()) Sleep(c);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				objects.Remove(g);
				components.RemoveAll(c => c.owner == g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		internal static void RequestLoad(int level)
		{
			if (inFrame) pendingLoad = level;
			else Load(level);
		}

		/// <summary>Destroys what is not kept, runs the scene's builder with Awake held back, then wakes the new components in creation order.</summary>
		static void Load(int level)
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(g);
			Application.loadedLevel = level;
			// Logs every load, which Unity does not do.
			Debug.Log("Loaded level " + level + " " + scenes[level].Key);
			held = new List<Component>();
			try { scenes[level].Value(); }
			finally
			{
				List<Component> arrived = held;
				held = null;
				foreach (Component c in arrived) if (c.owner.activeInHierarchy) Wake(c);
				// As in Unity, what Awake destroys during a load is gone before any Start or Update.
				DestroyDue();
			}
		}

		/// <summary>Deep copy of a GameObject tree: new components, public fields copied, references inside the tree remapped.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> outer = held, created = new List<Component>();
			held = created;
			GameObject copy;
			try
			{
				copy = CopyTree(original, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.name = original.name + "(Clone)";
				if (position.HasValue) copy.transform.localPosition = position.Value;
			}
			finally { held = outer; }
			if (outer != null) outer.AddRange(created);
			else foreach (Component c in created) if (c.owner.activeInHierarchy) Wake(c);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localEulerAngles = source.transform.localEulerAngles;
			g.transform.localScale = source.transform.localScale;
			if (parent != null) g.transform.Attach(parent);
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = Attach(g, c.GetType());
					map[c] = n;
					Arrive(n);
				}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Component source, Component target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || t.Assembly == typeof(World).Assembly) f.SetValue(target, Remap(f.GetValue(source), map));
			if (source is Behaviour) ((Behaviour)target).enabled = ((Behaviour)source).enabled;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string) return value;
			if ((value is GameObject || value is Component) && map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
