// Stands in for the iTween tweening add-on: ValueTo and MoveTo run as a component on the target, advanced each frame.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the arguments TutorialScripts passes: "from", "to", "time", "onupdate", "onupdatetarget",
/// "position", "islocal", "looptype", "ignoretimescale", "easetype" (every ease is linear), "name".
/// </summary>
public class iTween : MonoBehaviour {

	public enum EaseType { linear }

	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> running = new List<iTween>();

	bool isMove;
	float from, to;
	Vector3 startPosition, endPosition;
	float duration;
	float elapsed;
	bool forward = true;
	LoopType loop = LoopType.none;
	bool unscaled;
	bool isLocal;
	string onUpdate;
	GameObject onUpdateTarget;

	/// <summary>
	/// Ends every running tween.
	/// </summary>
	public static void Stop () {
		foreach (iTween t in running.ToArray()) {
			if (t != null)
				Destroy(t);
		}
		running.Clear();
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		iTween t = Begin(target, args);
		t.from = System.Convert.ToSingle(args["from"]);
		t.to = System.Convert.ToSingle(args["to"]);
		t.onUpdate = args["onupdate"] as string;
		t.onUpdateTarget = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : target;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		iTween t = Begin(target, args);
		t.isMove = true;
		t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.startPosition = t.isLocal ? target.transform.localPosition : target.transform.position;
		t.endPosition = (Vector3)args["position"];
	}

	/// <summary>
	/// The "name" and "easetype" arguments are never read, so a tween here can't be stopped by name
	/// as in iTween itself, and it does not follow the given ease curve.
	/// </summary>
	static iTween Begin (GameObject target, Hashtable args) {
		iTween t = target.AddComponent<iTween>();
		t.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		t.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		t.unscaled = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		running.Add(t);
		return t;
	}

	void Update () {
		if (!running.Contains(this))
			return;
		elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		Apply(forward ? p : 1f - p);
		if (p < 1f)
			return;
		if (loop == LoopType.none) {
			End();
			return;
		}
		elapsed = duration > 0 ? elapsed - duration : 0;
		if (loop == LoopType.pingPong)
			forward = !forward;
	}

	void Apply (float p) {
		if (isMove) {
			Vector3 v = Vector3.Lerp(startPosition, endPosition, p);
			if (isLocal)
				transform.localPosition = v;
			else
				transform.position = v;
		} else if (onUpdate != null && onUpdateTarget != null) {
			onUpdateTarget.SendMessage(onUpdate, Mathf.Lerp(from, to, p));
		}
	}

	void End () {
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy () {
		running.Remove(this);
	}
}
