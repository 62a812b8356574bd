/*
 * The start: a console program that does the engine's part. It builds the scenes (Scenes.Register),
 * loads scene 0 as the engine does at launch, then reads one command a line from standard input
 * and runs one frame (1/30 s) after each. Commands: ls, show NAME, click NAME METHOD [ARG],
 * on NAME, off NAME, stick X Y, key KEY, hit NAME OTHER, leave NAME OTHER, wait SECONDS,
 * load SCENE, quit. A name with spaces goes in double quotes ("Main Camera").
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
	static readonly Type[] BaseTypes = { typeof(Object), typeof(Component), typeof(MonoBehaviour) };
	static readonly Type[] ArgTypes = { typeof(int), typeof(float), typeof(bool), typeof(string) };
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
	static readonly Dictionary<string, string> Usage = new Dictionary<string, string>
	{
		{ "ls", "ls" }, { "show", "show NAME" }, { "click", "click NAME METHOD [ARG]" }, { "on", "on NAME" },
		{ "off", "off NAME" }, { "stick", "stick X Y" }, { "key", "key KEY" }, { "hit", "hit NAME OTHER" },
		{ "leave", "leave NAME OTHER" }, { "wait", "wait SECONDS" }, { "load", "load SCENE" }, { "quit", "quit" },
	};

	static void Main()
	{
		CultureInfo.CurrentCulture = Invariant;
		Scenes.Register();
		Application.LoadLevel(0);
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = Split(line);
			if (words.Count > 0 && words[0] == "quit")
				return;
			try
			{
				Run(words);
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
			{
				Console.WriteLine("bad argument: " + line);
			}
			Host.Frame();
		}
	}

	static void Run(List<string> w)
	{
		if (w.Count == 0)
			return;
		var command = w[0];
		if (!Usage.TryGetValue(command, out var usage))
		{
			Console.WriteLine("unknown command: " + command);
			return;
		}
		if (w.Count != usage.Split(' ').Length && !(command == "click" && w.Count == 3))
		{
			Console.WriteLine("usage: " + usage);
			return;
		}
		GameObject go = null;
		if (usage.Contains(" NAME"))
		{
			go = Host.Find(w[1]);
			if (go == null)
			{
				Console.WriteLine("no object: " + w[1]);
				return;
			}
		}
		switch (command)
		{
			case "ls":
				foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
					Console.WriteLine(PathOf(o));
				break;
			case "show":
				Show(go);
				break;
			case "click":
				Click(go, w[2], w.Count > 3 ? w[3] : null);
				break;
			case "on":
			case "off":
				go.SetActive(command == "on");
				break;
			case "stick":
				Host.Stick(float.Parse(w[1], Invariant), float.Parse(w[2], Invariant));
				break;
			case "key":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				break;
			case "hit":
			case "leave":
				var other = Host.Find(w[2]);
				if (other == null)
					Console.WriteLine("no object: " + w[2]);
				else if (!Host.Contact(go, other, command == "hit"))
					Console.WriteLine("no contact");
				break;
			case "wait":
				Host.Wait(float.Parse(w[1], Invariant));
				break;
			case "load":
				if (int.TryParse(w[1], NumberStyles.Integer, Invariant, out var index))
					Application.LoadLevel(index);
				else
					Application.LoadLevel(w[1]);
				break;
		}
	}

	/// <summary>The words of a line; "..." keeps spaces in one word.</summary>
	static List<string> Split(string line)
	{
		return Regex.Matches(line, "\"([^\"]*)\"?|([^\\s\"]+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
	}

	static string PathOf(GameObject go)
	{
		var path = go.name;
		for (var t = go.transform.parent; t != null; t = t.parent)
			path = t.gameObject.name + "/" + path;
		return path;
	}

	static void Show(GameObject go)
	{
		Console.WriteLine(PathOf(go) + "  activeSelf: " + go.activeSelf + "  tag: " + go.tag + "  position: " + go.transform.position);
		foreach (var c in go.GetComponents<Component>())
		{
			Console.WriteLine("  " + c.GetType().Name);
			var type = c.GetType();
			foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!BaseTypes.Contains(f.DeclaringType) && Shown(f.FieldType))
					Console.WriteLine("    " + f.Name + ": " + Text(f.GetValue(c)));
			}
			foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (BaseTypes.Contains(p.DeclaringType) || !Shown(p.PropertyType) || p.GetGetMethod() == null || p.GetIndexParameters().Length > 0)
					continue;
				try
				{
					Console.WriteLine("    " + p.Name + ": " + Text(p.GetValue(c)));
				}
				catch (TargetInvocationException)
				{
				}
			}
		}
	}

	static bool Shown(Type t)
	{
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3)
			|| t == typeof(Quaternion) || t == typeof(Color) || typeof(Object).IsAssignableFrom(t);
	}

	static string Text(object value)
	{
		if (value is Object o)
			return o == null ? "null" : o.name;
		if (value is string s)
			return "\"" + s + "\"";
		return value == null ? "null" : Convert.ToString(value, Invariant);
	}

	/// <summary>A button's On Click: the first behaviour's public method of that name taking no argument or one
	/// (int, float, bool, string), the parameters after it left at their defaults.</summary>
	static void Click(GameObject go, string name, string arg)
	{
		int given = arg == null ? 0 : 1;
		foreach (var mb in go.GetComponents<MonoBehaviour>())
		{
			var method = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name
				&& m.GetParameters().Length >= given && m.GetParameters().Skip(given).All(p => p.IsOptional)
				&& (arg == null || ArgTypes.Contains(m.GetParameters()[0].ParameterType)));
			if (method == null)
				continue;
			var args = method.GetParameters().Select(p => (object)Type.Missing).ToArray();
			if (arg != null)
				args[0] = Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, Invariant);
			try
			{
				method.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return;
		}
		Console.WriteLine("no method: " + name + (arg == null ? "()" : "(ARG)") + " on " + PathOf(go));
	}
}
