// The assets the engine would load: prefabs, placeholder clips and sprites, under their Resources paths.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Assets
{
	public static List<AudioEntry> Clips;
	public static List<HyperPoolingSystem.HPItem> Pool;

	public static void Register()
	{
		EngineHost.AssetMode = true;
		Audio();
		Prefabs();
		Objects();
		foreach (AudioEntry e in Clips)
			EngineHost.RegisterAsset("Audio/" + e.Type + "/" + e.ClipName, AudioClip.Create(e.ClipName, 44100, 1, 44100, false));
		EngineHost.AssetMode = false;
	}

	// AudioLoader's clip table (Register gives each entry a blank clip), and the one-shot and loop sources AudioManager copies.
	static void Audio()
	{
		Clips = new List<AudioEntry>
		{
			Clip(1, "music", AudioManager.AudioType.bg),
			Clip(4, "buy", AudioManager.AudioType.fx),
			Clip(16, "armorswitch", AudioManager.AudioType.fx),
			Clip(18, "laugh", AudioManager.AudioType.fx),
			Clip(27, "fireloop", AudioManager.AudioType.fx),
			Clip(31, "jump", AudioManager.AudioType.fx),
			Clip(39, "runeloop", AudioManager.AudioType.fx),
			Clip(40, "specialloop", AudioManager.AudioType.fx),
		};

		Prefab("Audio/prefabs/fxSound", typeof(AudioSource)).tag = "SFX";
		GameObject loop = Prefab("Audio/prefabs/fxSoundloop", typeof(AudioSource), typeof(AudioFXLoop));
		loop.tag = "SFX";
		loop.GetComponent<AudioSource>().loop = true;
	}

	// The "Objects/..." and "FX/..." prefabs of the track, enemies and pickups, built in a file of their own.
	static partial void Objects();

	// The prefabs the code loads by path, and the pool's items (HyperPoolingSystem creates them in this order).
	static void Prefabs()
	{
		Prefab("Prefabs/GAv3").tag = "Analytics";
		Prefab("Characters/Pets/DaimyoPet", typeof(PetController), typeof(Animator));
		Pool = new List<HyperPoolingSystem.HPItem>
		{
		};
	}

	public static AudioEntry Clip(int id, string name, AudioManager.AudioType type)
	{
		return new AudioEntry { id = id, ClipName = name, Type = type };
	}

	/// <summary>A prefab (call in asset mode) registered under path and named after its last part.</summary>
	public static GameObject Prefab(string path, params Type[] types)
	{
		var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1), types);
		EngineHost.RegisterAsset(path, g);
		return g;
	}
}
