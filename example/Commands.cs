// The start's commands (PLAN.md): play frames, call a scene component's method (`T M [A ...]`) as a button or an
// animation event would, list, enable, disable, show, set PlayMaker variables, hold keys, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lines are handled independently; Quitted is the only state kept between them, so every helper is
/// static.
/// </summary>
public class Commands
{
	/// <summary>
	/// Quit returns early once this is set, so EngineHost.Quit runs at most once per instance.
	/// </summary>
	public bool Quitted { get; private set; }

	// A completed real-money purchase's rewards (PurchaseManager.onPurchased): only the store gives them.
	static readonly string[] PaidOnly = { "PurchaseManager AwardGold", "DataManager GotMultiplier" };

	/// <summary>Runs one command line; false once the program should end.</summary>
	public bool Run(string line)
	{
		// A '#' starts a comment only at the line start or after whitespace, so "ShopScripts#2
		// show" keeps its index suffix while "wait 5 # settle" loses the comment.
		int hash = line.IndexOf('#');
		if (hash == 0 || (hash > 0 && char.IsWhiteSpace(line[hash - 1]))) line = line.Substring(0, hash);
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		try
		{
			// The fixed verbs are tried before any class lookup; a missing argument, as in a bare
			// "wait", throws IndexOutOfRangeException, which the catch reports.
			switch (words[0])
			{
				case "quit":
					Quit();
					return false;
				case "wait":
					EngineHost.Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
					return true;
				case "key":
					Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					return true;
				case "list":
					List(words[1]);
					return true;
				case "set":
					// The value words are rejoined with single spaces, so "set globals Title Big
					// Boss" stores "Big Boss".
					Set(words[1], words[2], string.Join(" ", words.Skip(3)));
					return true;
			}
			if (words.Length < 2)
			{
				Say("Unknown command: " + line.Trim());
				return true;
			}
			// The "#n" suffix is cut off first, so "PurchaseManager#1 AwardGold" is refused as
			// well.
			if (PaidOnly.Contains(words[0].Split('#')[0] + " " + words[1]))
			{
				Say(words[0] + " " + words[1] + ": the item must be bought (PurchaseManager BuyGold)");
				return true;
			}
			Component c = Find(words[0]);
			if (c == null) return true;
			string arg = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
			// A method named enable, disable or show can't be called this way.
			switch (words[1])
			{
				case "enable": c.gameObject.SetActive(true); break;
				case "disable": c.gameObject.SetActive(false); break;
				case "show": Show(c.gameObject); break;
				default: Call(c, words[1], arg); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
		{
			// Parse, cast, argument and index failures are reported and the run goes on; any other
			// exception leaves Run.
			Say("Bad command: " + line.Trim() + " (" + e.Message + ")");
		}
		return true;
	}

	public void Quit()
	{
		if (Quitted) return;
		Quitted = true;
		EngineHost.Quit();
	}

	static void Say(string s) { EngineHost.Print(s); }

	/// <summary>
	/// Searches DataManager's assembly, then GameObject's, by simple name among Component types
	/// only; the first match wins.
	/// </summary>
	static Type FindType(string name)
	{
		return new[] { typeof(DataManager).Assembly, typeof(GameObject).Assembly }
			.SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
	}

	/// <summary>
	/// Subclasses count too; this order is the numbering that list and "T#n" both use.
	/// </summary>
	static List<Component> All(Type type)
	{
		return EngineHost.SceneObjects().SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
	}

	/// <summary>"T" is the first T whose object is active, else the first; "T#n" the n-th as list numbers them.</summary>
	static Component Find(string spec)
	{
		string[] parts = spec.Split('#');
		Type type = FindType(parts[0]);
		if (type == null)
		{
			Say("Unknown class: " + parts[0]);
			return null;
		}
		List<Component> all = All(type);
		// n counts from 1, and 0 or a number past the end gives null; with an inactive first and
		// an active second component, "T" picks the second and "T#1" the first.
		Component c = parts.Length > 1
			? all.ElementAtOrDefault(int.Parse(parts[1]) - 1)
			: all.FirstOrDefault(x => x.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
		if (c == null) Say("No " + spec + " in the scene");
		return c;
	}

	static void List(string name)
	{
		Type type = FindType(name);
		if (type == null)
		{
			Say("Unknown class: " + name);
			return;
		}
		int n = 0;
		foreach (Component c in All(type))
			Say(++n + " " + c.gameObject.name + " " + (c.gameObject.activeInHierarchy ? "active" : "inactive") + " " + c.transform.position);
	}

	static void Show(GameObject g)
	{
		Say(g.name + " " + (g.activeInHierarchy ? "active" : "inactive"));
		foreach (Component c in g.GetComponentsInChildren<Component>())
		{
			string where = c.gameObject == g ? "" : c.gameObject.name + ": ";
			// Disabled Texts, sprite-less Images and components of any other kind print nothing.
			if (c is Text t && t.enabled) Say("  " + where + "Text \"" + t.text + "\"");
			else if (c is Button b) Say("  " + where + "Button " + (b.interactable ? "interactable" : "not interactable"));
			else if (c is Slider s) Say("  " + where + "Slider " + s.value.ToString("0.###", CultureInfo.InvariantCulture));
			else if (c is Toggle o) Say("  " + where + "Toggle " + (o.isOn ? "on" : "off"));
			else if (c is Image i && i.sprite != null) Say("  " + where + "Image " + i.sprite.name);
		}
	}

	static void Set(string target, string variable, string value)
	{
		FsmVariables vars;
		// "globals" is a reserved target; any other target is found like a component command and
		// must carry a PlayMakerFSM.
		if (target == "globals") vars = PlayMakerGlobals.Instance.Variables;
		else
		{
			Component c = Find(target);
			if (c == null) return;
			PlayMakerFSM fsm = c.GetComponent<PlayMakerFSM>();
			if (fsm == null)
			{
				Say("No PlayMakerFSM on " + c.gameObject.name);
				return;
			}
			vars = fsm.FsmVariables;
		}
		vars.SetVariable(variable, value);
	}

	static void Call(Component c, string name, string arg)
	{
		int count = arg == null ? 0 : 1;
		MethodInfo m = Method(c, name, p => p.Length == count);
		// several words and no one-argument method: one word an argument, the rest of the parameters at their defaults
		string[] words = count == 0 ? new string[0] : arg.Split(' ');
		// With several words, a method with at least as many parameters whose extra ones are all
		// optional also fits: "T Bar 3 true" calls Bar(int, bool, string s = "x") as Bar(3, true,
		// "x").
		if (m == null && words.Length > 1)
			m = Method(c, name, p => p.Length >= words.Length && p.Skip(words.Length).All(x => x.IsOptional));
		if (m == null)
		{
			Say("No method " + name + "(" + (count == 0 ? "" : words.Length + " argument(s)") + ") on " + c.GetType().Name);
			return;
		}
		ParameterInfo[] ps = m.GetParameters();
		// one parameter takes the whole text
		if (ps.Length == 1) words = new[] { arg };
		// Parameters past the given words take their declared defaults; conversion errors reach
		// Run's catch.
		object result = EngineHost.Invoke(c, m, ps.Select((p, i) => i < words.Length ? Convert(words[i], p.ParameterType) : p.DefaultValue).ToArray());
		// An IEnumerator result is started as a coroutine on the component rather than dropped
		// unstarted.
		if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
	}

	static MethodInfo Method(Component c, string name, Func<ParameterInfo[], bool> fits)
	{
		MethodInfo m = null;
		// Walks up one declaring level at a time, so the most derived match wins and private
		// methods of base classes are found.
		for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
			m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && fits(x.GetParameters()));
		return m;
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(string)) return arg;
		if (type == typeof(bool)) return bool.Parse(arg);
		if (type.IsEnum) return Enum.Parse(type, arg);
		// Written "x,y,z" with no spaces, since spaces separate arguments.
		if (type == typeof(Vector3))
		{
			float[] v = arg.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			// The first scene object with that name; for a component type, that object's
			// GetComponent result, which can be null.
			GameObject g = EngineHost.SceneObjects().FirstOrDefault(x => x.name == arg);
			if (g == null) throw new ArgumentException("no scene object named " + arg);
			return type == typeof(GameObject) ? g : (object)g.GetComponent(type);
		}
		// The invariant culture makes "2.5" parse the same on any locale; an unsupported type
		// throws InvalidCastException.
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}
}
