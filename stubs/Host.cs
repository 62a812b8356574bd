/*
 * Stand-in for the Unity engine (not the engine itself): the host's side, which the start and the
 * tests use in the engine's place: scenes, frames, trigger contacts, keys, the joystick, finding
 * objects and resetting everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1 / 30f;
		public static readonly List<string> Output = new List<string>();
		internal static int errors;

		/// <summary>Exceptions and errors printed since the last reset.</summary>
		public static int Errors { get { return errors; } }

		public static void Print(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		public static void RegisterScene(int index, string name, Action build)
		{
			Engine.scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		public static void Frame(float dt = FrameTime)
		{
			Engine.Frame(dt);
		}

		/// <summary>Frames of 1/30 s for that much time.</summary>
		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
				Frame();
		}

		/// <summary>A trigger contact starting (or ending) between two objects' enabled colliders.</summary>
		public static bool Contact(GameObject a, GameObject b, bool enter = true)
		{
			var ca = a.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
			var cb = b.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
			if (ca == null || cb == null || !a.activeInHierarchy || !b.activeInHierarchy)
				return false;
			var message = enter ? "OnTriggerEnter" : "OnTriggerExit";
			foreach (var mb in a.GetComponents<MonoBehaviour>())
				Engine.Call(mb, message, cb);
			foreach (var mb in b.GetComponents<MonoBehaviour>())
				Engine.Call(mb, message, ca);
			return true;
		}

		public static void PressKey(KeyCode key)
		{
			Input.pressed.Add(key);
		}

		public static void Stick(float horizontal, float vertical)
		{
			CrossPlatformInputManager.axes["Horizontal"] = horizontal;
			CrossPlatformInputManager.axes["Vertical"] = vertical;
		}

		/// <summary>An object by name or path, inactive ones too.</summary>
		public static GameObject Find(string nameOrPath)
		{
			return Engine.FindByPath(nameOrPath, true);
		}

		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

		public static void Reset()
		{
			Engine.Reset();
			Time.timeScale = 1;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.frameCount = 0;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			PlayerPrefs.DeleteAll();
			Input.pressed.Clear();
			Input.BeginFrame();
			CrossPlatformInputManager.axes.Clear();
			Random.rng = new System.Random(1);
			Output.Clear();
			errors = 0;
		}
	}
}
