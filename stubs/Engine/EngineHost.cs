// Stand-in for the engine's player loop: scenes, object lifecycle, frames, coroutines, messages.
// Not part of the real engine: the start and the other stand-ins drive the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a player loop in place of Unity's: it builds scenes from registered actions, calls
	/// Awake, OnEnable, Start, Update and LateUpdate on behaviours by reflection, steps coroutines
	/// each frame, and carries out destroys and level loads at the end of the frame.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int resumeFrame;
		internal double waitLeft;
		internal Coroutine waitFor;
	}

	public static class EngineHost
	{
		public const float FrameSeconds = 1f / 30f;
		/// <summary>Objects created while this is true are assets (prefabs): outside the scene, no lifecycle.</summary>
		public static bool AssetMode;
		/// <summary>Every line printed (Debug, stand-in reports), for tests to read.</summary>
		public static readonly List<string> Lines = new List<string>();
		public static bool Echo = true;
		public static int FrameCount;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Action>> scheduled = new List<KeyValuePair<double, Action>>();
		static readonly List<KeyValuePair<double, Object>> destroyQueue = new List<KeyValuePair<double, Object>>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> loading;
		static int pendingLevel = -1;

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Echo) Console.WriteLine(line);
		}
		public static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
		/// <summary>The address of the game's web server stand-in, which the start runs on this machine.</summary>
		public static string GameWeb { get { return Setting("GAME_WEB", "http://127.0.0.1:8089/"); } }
		public static void Schedule(float unscaledSeconds, Action action)
		{
			scheduled.Add(new KeyValuePair<double, Action>(Time.realtime + unscaledSeconds, action));
		}

		/// <summary>Forgets every object, asset, scene and time: a fresh engine (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); scheduled.Clear(); destroyQueue.Clear();
			scenes.Clear(); assets.Clear(); Lines.Clear();
			loading = null; pendingLevel = -1; FrameCount = 0; AssetMode = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			PlayMakerGlobals.Reset();
			Rigidbody2D.all.Clear();
			FB.Reset();
			Unibill.Unibiller.Reset();
		}

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		/// <summary>Builds scene n as the engine loads a scene: every new object gets Awake and OnEnable once all are built.</summary>
		public static void BuildScene(int index)
		{
			if (!scenes.TryGetValue(index, out Action build))
			{
				Debug.LogError("Scene " + index + " couldn't be loaded: it is not registered");
				return;
			}
			var outer = loading;
			loading = new List<GameObject>();
			try { build(); }
			finally
			{
				var made = loading;
				loading = outer;
				foreach (GameObject g in made) Sync(g);
			}
		}
		internal static void LoadLevel(int index) { pendingLevel = index; }

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject r in roots.ToArray())
				foreach (GameObject g in Tree(r)) yield return g;
		}
		static IEnumerable<GameObject> Tree(GameObject g)
		{
			if (g.destroyed) yield break;
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}

		internal static void Created(GameObject g)
		{
			if (!g.inScene) return;
			roots.Add(g);
			loading?.Add(g);
		}

		internal static void Reparent(Transform t, Transform parent)
		{
			if (t.parentValue != null) t.parentValue.children.Remove(t);
			else roots.Remove(t.gameObject);
			t.parentValue = parent;
			if (parent != null)
			{
				parent.children.Add(t);
				SetInScene(t.gameObject, parent.gameObject.inScene);
			}
			else if (t.gameObject.inScene) roots.Add(t.gameObject);
		}
		static void SetInScene(GameObject g, bool inScene)
		{
			g.inScene = inScene;
			foreach (Transform c in g.transform.children) SetInScene(c.gameObject, inScene);
		}

		// ---- lifecycle ----

		/// <summary>Brings the components of g and its children in line with their active and enabled state.</summary>
		internal static void Sync(GameObject g)
		{
			if (loading != null || !g.inScene || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (g.activeInHierarchy && !mb.awoken)
				{
					mb.awoken = true;
					int at = behaviours.FindLastIndex(b => b.instanceId < mb.instanceId);
					behaviours.Insert(at + 1, mb);
					CallMethod(mb, "Awake", null, false);
				}
				bool on = g.activeInHierarchy && mb.enabled && !mb.destroyed;
				if (on && !mb.enabledCalled)
				{
					mb.enabledCalled = true;
					CallMethod(mb, "OnEnable", null, false);
				}
				else if (!on && mb.enabledCalled)
				{
					mb.enabledCalled = false;
					CallMethod(mb, "OnDisable", null, false);
				}
			}
			if (!g.activeInHierarchy)
				foreach (Coroutine co in coroutines.ToArray())
					if ((object)co.owner.owner == g) StopCoroutine(co);
			foreach (Transform c in g.transform.children.ToArray()) Sync(c.gameObject);
		}

		/// <summary>Plays one frame: scheduled answers, Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FrameSeconds);
			Input.BeginFrame();
			foreach (var s in scheduled.ToArray())
				if (s.Key <= Time.realtime + 1e-9)
				{
					scheduled.Remove(s);
					s.Value();
				}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (IsOn(mb) && !mb.started)
				{
					mb.started = true;
					object r = CallMethod(mb, "Start", null, false);
					if (r is IEnumerator e) StartCoroutine(mb, e, "Start");
				}
			// FixedUpdate is never called, and bodies move once per frame by Time.deltaTime, where
			// Unity steps physics at a fixed rate.
			Rigidbody2D.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (IsOn(mb) && mb.started) CallMethod(mb, "Update", null, false);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.endOfFrame) continue;
				if (co.resumeFrame <= FrameCount) co.waitLeft -= Time.deltaTimeD;
				if (co.waitFor != null ? co.waitFor.done : co.resumeFrame <= FrameCount && co.waitLeft <= 1e-12) Step(co);
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (IsOn(mb) && mb.started) CallMethod(mb, "LateUpdate", null, false);
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.endOfFrame) { co.endOfFrame = false; Step(co); }
			foreach (var d in destroyQueue.ToArray())
				if (d.Key <= Time.timeD + 1e-9)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Value);
				}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
				BuildScene(level);
			}
		}
		public static void Frames(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameSeconds);
			for (int i = 0; i < n; i++) Frame();
		}
		static bool IsOn(MonoBehaviour mb) { return !mb.destroyed && mb.enabledCalled; }

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.owner == null || !owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine, methodName = name };
			co.stack.Push(routine);
			owner.routines.Add(co);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutine(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			co.owner.routines.Remove(co);
		}
		static void Step(Coroutine co)
		{
			co.waitFor = null;
			co.waitLeft = 0;
			co.resumeFrame = 0;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					StopCoroutine(co);
					return;
				}
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						StopCoroutine(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w)
				{
					co.waitLeft = w.seconds;
					co.resumeFrame = FrameCount + 1;
				}
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine inner)
				{
					if (inner.done) continue;
					co.waitFor = inner;
				}
				else if (y is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				else co.resumeFrame = FrameCount + 1;
				return;
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			destroyQueue.Add(new KeyValuePair<double, Object>(Time.timeD + t, obj));
		}
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyComponent(c);
				if (g.transform.parentValue != null) g.transform.parentValue.children.Remove(g.transform);
				roots.Remove(g);
				g.destroyed = true;
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				foreach (Coroutine co in mb.routines.ToArray()) StopCoroutine(co);
				if (mb.enabledCalled)
				{
					mb.enabledCalled = false;
					CallMethod(mb, "OnDisable", null, false);
				}
				if (mb.awoken) CallMethod(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		/// <summary>Quits as the engine does: OnApplicationQuit on every behaviour, then player prefs are written.</summary>
		public static void Quit()
		{
			foreach (GameObject g in SceneObjects().ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken) CallMethod(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		// ---- messages and reflection ----

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == Math.Max(argCount, 0))
					?? candidates.FirstOrDefault(m => argCount < 0 || (argCount == 1 && m.GetParameters().Length == 0));
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name as the engine does (any access level); logs what it throws.</summary>
		public static object CallMethod(Component target, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(target.GetType(), name, hasValue ? 1 : 0);
			if (m == null) return null;
			return Invoke(target, m, value, hasValue);
		}
		static object Invoke(object target, MethodInfo m, object value, bool hasValue)
		{
			return Invoke(target, m, m.GetParameters().Length == 0 ? null : new object[] { hasValue ? Convert(value, m.GetParameters()[0].ParameterType) : null });
		}
		/// <summary>Calls m with args as the engine calls a script's method: what it throws is logged.</summary>
		public static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}
		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, value);
			try { return System.Convert.ChangeType(value, type); }
			catch (Exception) { return value; }
		}
		public static void LogException(Exception e)
		{
			string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + (where == null ? "" : " " + where));
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			if (!g.activeInHierarchy) return;
			bool received = SendTo(g, name, value, hasValue, broadcast);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		static bool SendTo(GameObject g, string name, object value, bool hasValue, bool broadcast)
		{
			bool received = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, hasValue ? 1 : 0);
				if (m == null) continue;
				received = true;
				Invoke(c, m, value, hasValue);
			}
			if (broadcast)
				foreach (Transform t in g.transform.children.ToArray())
					if (t.gameObject.activeInHierarchy) received |= SendTo(t.gameObject, name, value, hasValue, true);
			return received;
		}

		// ---- serializer rules ----

		/// <summary>As the engine's serializer does: public string, List, array and [Serializable] fields are never null.</summary>
		internal static void FillSerialized(object o) { Fill(o, 0); }
		static void Fill(object o, int depth)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!Serialized(f) || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (IsSerializableClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					v = Activator.CreateInstance(t, true);
					Fill(v, depth + 1);
				}
				if (v != null) f.SetValue(o, v);
			}
		}
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			// Fields declared in this engine assembly count as serialized even when private, which
			// Unity's serializer would not do.
			if (f.DeclaringType.Assembly == typeof(EngineHost).Assembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, Action<Transform> place = null)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			bool outerAsset = AssetMode;
			AssetMode = false;
			var outer = loading;
			loading = new List<GameObject>();
			GameObject root;
			try
			{
				root = CopyTree(source, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				root.name = source.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
				place?.Invoke(root.transform);
			}
			finally
			{
				loading = outer;
				AssetMode = outerAsset;
			}
			if (loading != null) loading.Add(root);
			Sync(root);
			return (Object)map[original];
		}
		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeValue = source.activeValue };
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				Reparent(cg.transform, g.transform);
			}
			return g;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, MapValue(f.GetValue(from), map));
		}
		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			// Through map, shared references inside arrays, lists and plain classes stay shared in
			// the copy, whereas Unity serializes plain classes by value and so duplicates them.
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (object item in (IList)v) copy.Add(MapValue(item, map));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsStatic) f.SetValue(copy, MapValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		// ---- resources ----

		internal static Object LoadResource(string path)
		{
			// Unity's Resources.Load loads any asset type, but this finds only registered assets
			// or ScriptableObjects filled from a JSON file beside the program, with the class
			// picked by the file name.
			if (assets.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			string className = Path.GetFileName(path);
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(asm => asm.GetType(className)).FirstOrDefault(x => x != null && typeof(ScriptableObject).IsAssignableFrom(x));
			if (t == null) return null;
			var o = ScriptableObject.CreateInstance(t);
			Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(file), o);
			RegisterAsset(path, o);
			return o;
		}
	}
}
