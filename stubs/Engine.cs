/*
 * Stand-in for the Unity engine (not the engine itself): the object registry, the message calls,
 * the serializer's defaults, Instantiate's deep copy, scene loading and one frame of the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static bool building;
		internal static int pendingLevel = -1;
		static float fixedTime;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo Method(Type type, string name)
		{
			var key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out var found))
			{
				for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a message by name, as the engine does; false when the behaviour has none.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Method(mb.GetType(), name);
			if (m == null)
				return false;
			try
			{
				var result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			}
			return true;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken)
				return;
			mb.awoken = true;
			Normalize(mb, mb.GetType(), 0);
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (building)
				return;
			foreach (var child in Changed(go))
			{
				foreach (var mb in child.components.OfType<MonoBehaviour>().ToArray())
				{
					if (active && child.activeInHierarchy && !mb.awoken)
						Wake(mb);
					else if (mb.awoken && mb.enabled && child.activeInHierarchy == active)
						Call(mb, active ? "OnEnable" : "OnDisable");
				}
			}
		}

		static List<GameObject> Changed(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				list.AddRange(list[i].transform.children.Select(c => c.gameObject).Where(c => c.activeSelf));
			return list;
		}

		// --- the serializer ---

		static bool Plain(Type t)
		{
			return t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !engine)
						continue;
					if (all && engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						yield return f;
				}
			}
		}

		/// <summary>Leaves serialized fields as the engine's serializer does: no null string, array, list or plain class.</summary>
		internal static void Normalize(object o, Type type, int depth)
		{
			if (depth > 6)
				return;
			foreach (var f in Fields(type, false).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly))
			{
				var t = f.FieldType;
				var v = f.GetValue(o);
				if (v == null)
				{
					if (t == typeof(string))
						v = "";
					else if (t.IsArray)
						v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t) || Plain(t))
						v = Activator.CreateInstance(t);
					f.SetValue(o, v);
				}
				if (v != null && Plain(t))
					Normalize(v, t, depth + 1);
				else if (v is Array a && Plain(t.GetElementType()))
				{
					foreach (var item in a)
					{
						if (item != null)
							Normalize(item, item.GetType(), depth + 1);
					}
				}
			}
		}

		// --- Instantiate ---

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(original, null, map);
			foreach (var pair in map.ToArray())
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			root.name = original.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (root.activeInHierarchy)
				ActivationChanged(root, true);
			return root;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(original.name) { tag = original.tag };
			go.SetActive(original.activeSelf);
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null)
				go.transform.Attach(parent);
			foreach (var c in original.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in original.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (var f in Fields(from.GetType(), true))
				f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			if (v is Object)
				return map.TryGetValue(v, out var mapped) ? mapped : v;
			var t = v.GetType();
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v)
					list.Add(Copy(item, map));
				return list;
			}
			if (Plain(t))
			{
				var copy = Activator.CreateInstance(t);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// --- Destroy ---

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && c.gameObject.activeInHierarchy)
						Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			var tree = go.Tree(true).ToList();
			foreach (var g in tree.Where(g => g.activeInHierarchy))
			{
				foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken && m.enabled).ToArray())
					Call(mb, "OnDisable");
			}
			foreach (var g in tree)
			{
				foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray())
					Call(mb, "OnDestroy");
			}
			go.transform.SetParent(null, false);
			foreach (var g in tree)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
				objects.Remove(g);
			}
		}

		// --- scenes and the frame ---

		/// <summary>An active object by name or path, else (includeInactive) an inactive one.</summary>
		internal static GameObject FindByPath(string path, bool includeInactive)
		{
			var parts = path.Split(new[] { '/' }, 2);
			foreach (var go in objects.OrderBy(g => !g.activeInHierarchy).ToArray())
			{
				if (go.name != parts[0] || (!includeInactive && !go.activeInHierarchy))
					continue;
				if (parts.Length == 1)
					return go;
				var t = go.transform.Find(parts[1]);
				if (t != null && (includeInactive || t.gameObject.activeInHierarchy))
					return t.gameObject;
			}
			return null;
		}

		static void LoadPending()
		{
			var index = pendingLevel;
			pendingLevel = -1;
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray())
				DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			building = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			foreach (var go in objects.Where(g => g.transform.parent == null).ToArray())
			{
				foreach (var g in go.Tree(false).ToArray())
				{
					foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
					{
						if (g.activeInHierarchy)
							Wake(mb);
					}
				}
			}
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Runs(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Pass(string message)
		{
			foreach (var mb in Live())
			{
				if (mb.started && Runs(mb))
					Call(mb, message);
			}
		}

		internal static void Frame(float dt)
		{
			if (pendingLevel >= 0)
				LoadPending();
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Input.BeginFrame();

			List<MonoBehaviour> waiting;
			while ((waiting = Live().Where(mb => !mb.started && mb.awoken && Runs(mb)).ToList()).Count > 0)
			{
				foreach (var mb in waiting)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}

			// Only FixedUpdate messages run in these fixed steps. No physics is simulated and no
			// trigger or collision messages come from here, unlike Unity, which runs its physics
			// step after each FixedUpdate.
			fixedTime += Time.deltaTime;
			var frameDelta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Pass("FixedUpdate");
			}
			Time.deltaTime = frameDelta;

			foreach (var b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList())
			{
				if (Runs(b))
					b.Tick();
			}
			Pass("Update");

			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (c.steppedFrame != Time.frameCount && Time.time >= c.resumeAt)
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);

			// Nothing follows LateUpdate but the destroy queue. Unity also renders and sends
			// OnGUI, which this stub never calls.
			Pass("LateUpdate");

			List<KeyValuePair<Object, float>> due;
			while ((due = destroyQueue.Where(p => p.Value <= Time.time).ToList()).Count > 0)
			{
				destroyQueue.RemoveAll(p => p.Value <= Time.time);
				foreach (var p in due)
					DestroyNow(p.Key);
			}
			destroyQueue.RemoveAll(p => p.Key == null);
		}

		internal static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingLevel = -1;
			fixedTime = 0;
			building = false;
		}
	}
}
