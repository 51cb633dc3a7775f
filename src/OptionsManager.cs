/*
 * Holds audio, notification, tutorial and quality settings and keeps them in step with UI toggles
 * and the Options save object. LoadOptions copies a saved Options in and updates the toggles. The
 * toggle handlers change a value, apply the audio volumes and request a save through DataManager.
 * ReturnOptions snapshots the current values for storage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OptionsManager : MonoBehaviour
{
    public float BGVolume;
    public float FXVolume;
    public bool AllowNotifications;
    public bool SawTutorial;
    public bool LowQuality;

    public Toggle mutemusic;
    public Toggle mutefx;
    public Toggle notifications;

    public static OptionsManager Instance;

		// Use this for initialization
		void Start ()
		{
				// Flags low quality on devices reporting at most 250 MB of graphics memory, unless
				// the model string contains "iPhone4".
				if (SystemInfo.graphicsMemorySize <= 250) {
						LowQuality = true;
						if(SystemInfo.deviceModel.Contains("iPhone4")){
							LowQuality = false;
						}
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		void Awake ()
		{
				Instance = this;
		}
		
		public void LoadOptions (Options o)
		{
				BGVolume = o.BGVolume;
				FXVolume = o.FXVolume;
				AllowNotifications = o.AllowNotifications;
				SawTutorial = o.SawTutorial;

				// Applying audio also saves, so every load writes the options back once.
				setAudio ();

				// Toggles are only switched off here; a nonzero volume leaves the toggle as it
				// was.
				if (BGVolume == 0) {
						mutemusic.isOn = false;
				}
				if (FXVolume == 0) {
						mutefx.isOn = false;
				}

				notifications.isOn = AllowNotifications;
		}

		public Options ReturnOptions ()
		{
				return new Options (Instance);
		}
		
		public void setmute ()
		{
				BGVolume = mutemusic.isOn ? 1 : 0;
				setAudio ();
		}
		
		public void setmutefx ()
		{
				FXVolume = mutefx.isOn ? 1 : 0;
				setAudio ();
		}

		public void setnotifications ()
		{
				AllowNotifications = notifications.isOn;
		}

		public void SetSawTutorial() {
			SawTutorial = true;
		}

		void setAudio ()
		{

			AudioManager.Instance.SetVolumeLevels(BGVolume,FXVolume);
				SaveOptions ();
		}
		
		public void SaveOptions ()
		{
				DataManager.Instance.SaveData (4);
		}
		
		
}

[Serializable]
public class Options
{
		public float BGVolume;
		public float FXVolume;
		public bool AllowNotifications;
		public bool SawTutorial;

		public Options ()
		{
				BGVolume = 1;
				FXVolume = 1;
				AllowNotifications = true;
				SawTutorial = false;
		}

		public Options (OptionsManager o)
		{
				BGVolume = o.BGVolume;
				FXVolume = o.FXVolume;
				AllowNotifications = o.AllowNotifications;
				SawTutorial = o.SawTutorial;
		}
}
