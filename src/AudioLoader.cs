using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class AudioEntry {
	public int id;
	public string ClipName;
	public AudioManager.AudioType Type;
}

public class AudioLoader : MonoBehaviour {
	public List<AudioEntry> Clips = new List<AudioEntry>();

	public static AudioLoader Instance;

	void Awake() {
		Instance = this;
	}

	void Start() {
		StartCoroutine(AddClips());
	}

	// AudioManager builds its libraries in its Start, so wait until it exists and one frame has passed.
	IEnumerator AddClips() {
		while (AudioManager.Instance == null)
			yield return null;
		yield return null;
		for (int i = 0; i < Clips.Count; i++) {
			EventManager.Audio_AddClip(Clips[i].id, Clips[i].ClipName, Clips[i].Type);
		}
		// Volumes set before AudioManager was ready only kept their limits: apply them now that the clips are in.
		AudioManager.Instance.SetVolumeLevels(AudioManager.Instance.BackgroundMaxVolume, AudioManager.Instance.FXMaxVolume);
	}

	public void PlayFX(int id) {
		EventManager.Audio_PlayClip(id, AudioManager.AudioType.fx);
	}
}
