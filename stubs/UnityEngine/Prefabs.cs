// Stand-in for Unity's prefab assets: reads a prefab written as JSON into a GameObject tree that lives outside the scene; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// {"name","tag","active","components":{"Type":{"field":value}},"children":[...]}. A GameObject or Component
	/// field names an object of the same prefab, an AudioClip field names a blank clip, a Vector3 is [x,y,z].
	/// </summary>
	internal static class Prefabs
	{
		internal static GameObject Read(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
				List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
				bool outer = World.buildingPrefab;
				World.buildingPrefab = true;
				try
				{
					GameObject root = Make(doc.RootElement, null, named, fields);
					foreach (KeyValuePair<Component, JsonElement> f in fields)
						foreach (JsonProperty p in f.Value.EnumerateObject()) Set(f.Key, p.Name, p.Value, named);
					return root;
				}
				finally { World.buildingPrefab = outer; }
			}
		}

		static GameObject Make(JsonElement e, Transform parent, Dictionary<string, GameObject> named, List<KeyValuePair<Component, JsonElement>> fields)
		{
			JsonElement v;
			GameObject g = new GameObject(e.GetProperty("name").GetString());
			if (e.TryGetProperty("tag", out v)) g.tag = v.GetString();
			if (e.TryGetProperty("active", out v)) g.active = v.GetBoolean();
			if (!named.ContainsKey(g.name)) named[g.name] = g;
			if (parent != null) g.transform.Attach(parent);
			if (e.TryGetProperty("components", out v))
				foreach (JsonProperty p in v.EnumerateObject())
				{
					Type type = FindType(p.Name);
					Component c = g.GetComponent(type) ?? g.AddComponent(type);
					fields.Add(new KeyValuePair<Component, JsonElement>(c, p.Value));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Make(child, g.transform, named, fields);
			return g;
		}

		static Type FindType(string name)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
			if (type == null) throw new ArgumentException("Prefab component type " + name + " not found");
			return type;
		}

		static void Set(Component c, string member, JsonElement value, Dictionary<string, GameObject> named)
		{
			FieldInfo field = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
			if (field != null) field.SetValue(c, Convert(value, field.FieldType, named));
			else c.GetType().GetProperty(member).SetValue(c, Convert(value, c.GetType().GetProperty(member).PropertyType, named));
		}

		static object Convert(JsonElement v, Type type, Dictionary<string, GameObject> named)
		{
			if (type == typeof(GameObject)) return named[v.GetString()];
			if (typeof(Component).IsAssignableFrom(type)) return named[v.GetString()].GetComponent(type);
			if (type == typeof(AudioClip)) return new AudioClip { name = v.GetString() };
			if (type == typeof(Vector3) || type == typeof(Vector2))
			{
				float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				return type == typeof(Vector2) ? (object)new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			}
			if (type.IsEnum) return Enum.Parse(type, v.GetString());
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				object[] items = v.EnumerateArray().Select(x => Convert(x, element, named)).ToArray();
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Length);
					for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
					return array;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			return v.Deserialize(type);
		}
	}
}
