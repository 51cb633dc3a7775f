// Stands in for the PlayMaker state-machine add-on: FSM components with named variables; events are reported, no graph runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {

	public string FsmName = "FSM";
	public FsmVariables FsmVariables = new FsmVariables();

	/// <summary>
	/// Reports the event; no state graph runs.
	/// </summary>
	public void SendEvent (string eventName) {
		EngineHost.Print("PlayMaker event " + eventName + " to " + gameObject.name + " (" + FsmName + ")");
	}

	/// <summary>
	/// Sends the event to every FSM in the scene.
	/// </summary>
	public static void BroadcastEvent (string eventName) {
		foreach (PlayMakerFSM fsm in FindObjectsOfType<PlayMakerFSM>())
			fsm.SendEvent(eventName);
	}
}

public class PlayMakerGlobals {

	static PlayMakerGlobals instance;

	public FsmVariables Variables = new FsmVariables();

	internal static void Reset () { instance = null; }

	public static PlayMakerGlobals Instance {
		get {
			if (instance == null)
				instance = new PlayMakerGlobals();
			return instance;
		}
	}
}

namespace HutongGames.PlayMaker {

	/// <summary>
	/// Named variables, each made on first use. Kept in lists of serializable classes so that a
	/// copied FSM gets its own copies.
	/// </summary>
	[Serializable]
	public class FsmVariables {

		List<FsmInt> ints = new List<FsmInt>();
		List<FsmBool> bools = new List<FsmBool>();
		List<FsmFloat> floats = new List<FsmFloat>();
		List<FsmGameObject> gameObjects = new List<FsmGameObject>();

		public FsmInt GetFsmInt (string name) { return Get(ints, name); }
		public FsmBool GetFsmBool (string name) { return Get(bools, name); }
		public FsmFloat GetFsmFloat (string name) { return Get(floats, name); }
		public FsmGameObject GetFsmGameObject (string name) { return Get(gameObjects, name); }
		public FsmFloat FindFsmFloat (string name) { return Get(floats, name); }
		public FsmGameObject FindFsmGameObject (string name) { return Get(gameObjects, name); }

		/// <summary>
		/// Sets a variable from text. The type is the existing variable's; a new one is an int, a
		/// float or a bool when the text reads as one, else a GameObject found by that name.
		/// </summary>
		public void SetVariable (string name, string value) {
			bool known = Has(ints, name) || Has(floats, name) || Has(bools, name) || Has(gameObjects, name);
			int i;
			float f;
			bool b;
			if (Has(ints, name) || (!known && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)))
				GetFsmInt(name).Value = int.Parse(value, CultureInfo.InvariantCulture);
			else if (Has(floats, name) || (!known && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)))
				GetFsmFloat(name).Value = float.Parse(value, CultureInfo.InvariantCulture);
			else if (Has(bools, name) || (!known && bool.TryParse(value, out b)))
				GetFsmBool(name).Value = bool.Parse(value);
			else
				GetFsmGameObject(name).Value = GameObject.Find(value);
		}

		static bool Has<T> (List<T> list, string name) where T : NamedVariable {
			return list.Exists(v => v.name == name);
		}

		static T Get<T> (List<T> list, string name) where T : NamedVariable, new() {
			T found = list.Find(v => v.name == name);
			if (found == null) {
				found = new T();
				found.name = name;
				list.Add(found);
			}
			return found;
		}
	}

	[Serializable]
	public class NamedVariable {
		internal string name;
	}

	[Serializable]
	public class FsmInt : NamedVariable {
		public int Value;
	}

	[Serializable]
	public class FsmBool : NamedVariable {
		public bool Value;
	}

	[Serializable]
	public class FsmFloat : NamedVariable {
		public float Value;
	}

	[Serializable]
	public class FsmGameObject : NamedVariable {
		public GameObject Value;
	}
}
