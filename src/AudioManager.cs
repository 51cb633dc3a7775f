/*
 * Plays game audio from two keyed clip libraries: one for effects and one for looping background
 * music. Most calls arrive through static EventManager events, which it subscribes to while
 * enabled. Background music alternates between two persistent sources, and CurrentBGTrack names
 * the one treated as audible. A crossfade fades a clip in on the other source and fades the
 * current one out, then switches CurrentBGTrack. Each effect gets its own instantiated prefab
 * source, tracked in ActiveSources for volume, pause and stinger changes and destroyed by a
 * coroutine once it finishes. Start must run before the libraries or sources are used, and isReady
 * marks that point.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AudioManager : MonoBehaviour {
    public ComponentManager.ManagerType MType;
    
    /// <summary>
    /// Holds the instantiated effect and loop sources; loops over it check each entry against null
    /// before use.
    /// </summary>
    private List<GameObject> ActiveSources;
    /// <summary>
    /// PlayClip resets this to source1, and fadeIn sets it one frame after its fade completes.
    /// </summary>
    public BGTracks CurrentBGTrack;
    /// <summary>
    /// Caps background volume; 0 makes PlayClip and CrossFadeBG skip background playback.
    /// </summary>
    public float BackgroundMaxVolume;
    /// <summary>
    /// Caps effect volume; 0 makes PlayClip skip effects, though CreateLoop still plays.
    /// </summary>
    public float FXMaxVolume;

    /// <summary>
    /// Keys are chosen by callers. AddAllClips can replace either dictionary with one the caller
    /// owns.
    /// </summary>
    Dictionary<int, AudioClip> fx;
    Dictionary<int, AudioClip> bg;
    /// <summary>
    /// Index 0 is bgSource1 and index 1 is bgSource2, in the order Start adds them; fadeIn and
    /// fadeOut map BGTracks through this list.
    /// </summary>
    private List<GameObject> BGSources = new List<GameObject>();
    private GameObject bgSource1;
    private GameObject bgSource2;

    /// <summary>
    /// Set by PauseAudio so destroyAfterPlay does not treat a paused effect as finished.
    /// </summary>
    private bool paused;
    /// <summary>
    /// Becomes true at the end of Start; SetVolumeLevels defers its work until then.
    /// </summary>
    private bool isReady;
	
	//*Events
	public static Action<string> KillLoop;
	/// <summary>
	/// StopLoop and StopAllLoops raise these; with no subscribers those calls do nothing.
	/// </summary>
	public static Action KillAllLoops;

    //Audio Types
    public enum AudioType { all, fx, bg }
    /// <summary>
    /// Names the two background sources so a fade or pause can target one of them.
    /// </summary>
    public enum BGTracks { source1, source2 }

    //*Singleton
    public static AudioManager Instance = null;


    /// <summary>
    /// Finds or creates the two looping background sources by name, so a scene can supply its own.
    /// Sources found by name keep their existing settings and tag, while created ones are tagged so
    /// RemoveThis can destroy them.
    /// </summary>
    void Start() {
        ActiveSources = new List<GameObject>();
        MType = ComponentManager.ManagerType.audio;

        fx = new Dictionary<int, AudioClip>();
        bg = new Dictionary<int, AudioClip>();

        bgSource1 = GameObject.Find("AudioBGSource1");
        if (bgSource1 == null) {
            bgSource1 = new GameObject();
            bgSource1.name = "AudioBGSource1";
            bgSource1.AddComponent<AudioSource>();
            bgSource1.GetComponent<AudioSource>().playOnAwake = false;
            bgSource1.GetComponent<AudioSource>().loop = true;
            bgSource1.tag = "AudioManagerItems";
        }
        // Adding in this order fixes BGSources[0] as source1 and BGSources[1] as source2.
        BGSources.Add(bgSource1);

        bgSource2 = GameObject.Find("AudioBGSource2");
        if (bgSource2 == null) {
            bgSource2 = new GameObject();
            bgSource2.name = "AudioBGSource2";
            bgSource2.AddComponent<AudioSource>();
            bgSource2.GetComponent<AudioSource>().playOnAwake = false;
            bgSource2.GetComponent<AudioSource>().loop = true;
            bgSource2.tag = "AudioManagerItems";
        }
        BGSources.Add(bgSource2);

        isReady = true;
    }

    /// <summary>
    /// Also runs in the editor because of ExecuteInEditMode. It reasserts MType every frame so
    /// RemoveThis and AddEvents keep matching audio even if the public field is edited.
    /// </summary>
    void Update() {
        if (MType != ComponentManager.ManagerType.audio)
            MType = ComponentManager.ManagerType.audio;

    }

    /// <summary>
    /// Awake runs before Start, so Instance is set before the libraries exist; each new
    /// AudioManager overwrites it.
    /// </summary>
    private void Awake() {
        Instance = this;
    }


    //***Event Handlers***
    void OnEnable() {
        // Removing the same handlers in OnDisable keeps a disabled or destroyed manager from
        // receiving EventManager calls.
        EventManager.am_addclipEvent += AddClip;
        EventManager.am_addallclipsEvent += AddAllClips;
        EventManager.am_removeclipEvent += RemoveClip;
        EventManager.am_removeallclipsEvent += RemoveAllClips;
        EventManager.am_playclipEvent += PlayClip;
        EventManager.am_crossfadeEvent += CrossFadeBG;
        EventManager.am_pauseEvent += PauseAudio;
        EventManager.am_stingeronlyEvent += stingerOnly;
        EventManager.am_stingertransitionEvent += transitionStinger;
    }

    void OnDisable() {
        EventManager.am_addclipEvent -= AddClip;
        EventManager.am_addallclipsEvent -= AddAllClips;
        EventManager.am_removeclipEvent -= RemoveClip;
        EventManager.am_removeallclipsEvent -= RemoveAllClips;
        EventManager.am_playclipEvent -= PlayClip;
        EventManager.am_crossfadeEvent -= CrossFadeBG;
        EventManager.am_pauseEvent -= PauseAudio;
        EventManager.am_stingeronlyEvent -= stingerOnly;
        EventManager.am_stingertransitionEvent -= transitionStinger;
    }

    //***Setters***
    //Sets the volume for FX and BG, usually from data
    public void SetVolumeLevels(float bg, float fx) {
        // Before Start finishes, the values go to waitforready, which stores them once ready but
        // changes no source.
        if (isReady) {
            this.BackgroundMaxVolume = bg;
            this.FXMaxVolume = fx;

            for (int i = 0; i < ActiveSources.Count; i++) {
                if (ActiveSources[i] != null) {
                    // Sources tagged SFX get the effect volume. Any other active source gets the
                    // background volume and is stopped when that volume is 0.
                    if (ActiveSources[i].tag == "SFX")
                        ActiveSources[i].GetComponent<AudioSource>().volume = fx;
                    else {
                        ActiveSources[i].GetComponent<AudioSource>().volume = bg;
                        if (bg == 0)
                            ActiveSources[i].GetComponent<AudioSource>().Stop();
                    }
                }
            }

            // Exactly 0 stops and mutes both music sources. Any other value restarts background
            // clip 1 at that volume.
            if (bg != 0)
                PlayClip(1, AudioType.bg, 1);
            else {
                bgSource1.GetComponent<AudioSource>().Stop();
                bgSource1.GetComponent<AudioSource>().volume = 0;
                bgSource2.GetComponent<AudioSource>().Stop();
                bgSource2.GetComponent<AudioSource>().volume = 0;
            }
        }
        else
            StartCoroutine("waitforready", new float[] { bg, fx });
    }

    /// <summary>
    /// Polls once per frame until Start has run.
    /// </summary>
    IEnumerator waitforready(float[] vol) {
        while (!isReady)yield return null;
        this.BackgroundMaxVolume = vol[0];
        this.FXMaxVolume = vol[1];
    }

    #region AudioClip Library
    //Audio Library Methods
    void AddClip(int i, string name, AudioType type) {
        // Loads by name from Resources under Audio/bg or Audio/fx and calls LoadAudioData. An
        // existing key is left unchanged, and AudioType.all matches no case, so nothing is loaded.
        switch (type) {
            case AudioType.bg:
                if (!bg.ContainsKey(i)) {
                    bg.Add(i, Resources.Load("Audio/bg/" + name) as AudioClip);
                    bg[i].LoadAudioData();
                }
                break;
            case AudioType.fx:
                if (!fx.ContainsKey(i)) {
                    fx.Add(i, Resources.Load("Audio/fx/" + name) as AudioClip);
                    fx[i].LoadAudioData();
                }
                break;
        }
    }

    /// <summary>
    /// Assigns the caller's dictionary by reference, so later AddClip or RemoveClip calls change
    /// the caller's dictionary too; AudioType.all is ignored.
    /// </summary>
    void AddAllClips(Dictionary<int, AudioClip> clips, AudioType type) {
        switch (type) {
            case AudioType.bg:
                bg = clips;
                break;
            case AudioType.fx:
                fx = clips;
                break;
        }
    }

    /// <summary>
    /// Missing keys and AudioType.all are ignored.
    /// </summary>
    void RemoveClip(int i, AudioType type) {
        switch (type) {
            case AudioType.bg:
                if (bg.ContainsKey(i))
                    bg.Remove(i);
                break;
            case AudioType.fx:
                if (fx.ContainsKey(i))
                    fx.Remove(i);
                break;
        }
    }

    /// <summary>
    /// AudioType.all clears both libraries.
    /// </summary>
    void RemoveAllClips(AudioType type) {
        switch (type) {
            case AudioType.bg:
                bg.Clear();
                break;
            case AudioType.fx:
                fx.Clear();
                break;
            case AudioType.all:
                bg.Clear();
                fx.Clear();
                break;
        }
    }

    #endregion

    #region PlayClip
    //Instatiates Prefab of the Audio Source to attach Audio Clip and play
    public void PlayClip(int i, AudioType type, float volume = 1f) {

        // For background, stops both sources and restarts on source1, capping volume at
        // BackgroundMaxVolume: a volume of 1 with a maximum of 0.6 plays at 0.6. A missing bg key
        // or a zero maximum does nothing. For effects, each call instantiates a new fxSound prefab
        // capped at FXMaxVolume; a missing key only logs a warning.
        switch (type) {
            case AudioType.bg:
                if (bg.ContainsKey(i) && this.BackgroundMaxVolume != 0) {
                    bgSource1.GetComponent<AudioSource>().Stop();
                    bgSource2.GetComponent<AudioSource>().Stop();

                    // Resetting to source1 means the next crossfade fades in on source2.
                    CurrentBGTrack = BGTracks.source1;
                    AudioSource src = bgSource1.GetComponent<AudioSource>();
                    src.clip = bg[i];
                    src.loop = true;
                    src.volume = (volume > BackgroundMaxVolume) ? BackgroundMaxVolume : volume;
                    src.Play();
                }
                break;

            case AudioType.fx:
                if (fx.ContainsKey(i)) {
                    if (this.FXMaxVolume != 0) {
                        GameObject currentSource = Instantiate(Resources.Load("Audio/prefabs/fxSound")) as GameObject;
                        currentSource.name = "fxSound";

                        AudioSource src = currentSource.GetComponent<AudioSource>();
                        src.clip = fx[i];
                        src.volume = (volume > FXMaxVolume) ? FXMaxVolume : volume;

                        // Registering the source lets volume, pause and stinger changes reach it.
                        ActiveSources.Add(currentSource);
                        currentSource.SetActive(true);

                        src.Play();
                        StartCoroutine("destroyAfterPlay", currentSource);
                    }
                }
                else
                    Debug.LogWarning("FX Library does not contain key: " + i);
                break;
        }


    }

    #endregion

    /// <summary>
    /// Fades clip id in on the non-current source and fades the current one out, both over time
    /// seconds; nothing happens when BackgroundMaxVolume is 0. The id must be in the bg library,
    /// because fadeIn reads it through the indexer.
    /// </summary>
    private void CrossFadeBG(int id, float time) {
        if (this.BackgroundMaxVolume != 0) {
            AudioFadeObject fadeIn = new AudioFadeObject { source = (CurrentBGTrack == BGTracks.source1) ? BGTracks.source2 : BGTracks.source1, id = id, fadetime = time };
            AudioFadeObject fadeOut = new AudioFadeObject { source = (CurrentBGTrack == BGTracks.source1) ? BGTracks.source1 : BGTracks.source2, id = id, fadetime = time };

            StartCoroutine("fadeIn", fadeIn);
            StartCoroutine("fadeOut", fadeOut);
        }


    }

    /// <summary>
    /// Raises volume linearly from 0 to the BackgroundMaxVolume read at start, so a 2 s fade is at
    /// half after about 1 s. A fadetime of 0 or less skips the loop and sets full volume at once.
    /// CurrentBGTrack switches only a frame after the fade ends, so a crossfade begun mid-fade
    /// still sees the old track.
    /// </summary>
    IEnumerator fadeIn(AudioFadeObject obj) {
        float t = 0;
        float endtime = obj.fadetime;
        float startv = 0;
        float endv = BackgroundMaxVolume;

        GameObject src = (obj.source == BGTracks.source1) ? BGSources[0] : BGSources[1];
        AudioSource _as = src.GetComponent<AudioSource>();

        _as.clip = bg[obj.id];
        _as.volume = 0;
        _as.Play();

        while (t < endtime) {
            t += Time.deltaTime;
            float lerpamount = t / endtime;
            _as.volume = Mathf.Lerp(startv, endv, lerpamount);
            yield return null;
        }
        _as.volume = endv;
        yield return null;

        CurrentBGTrack = obj.source;

    }

    /// <summary>
    /// Counts t down from fadetime to 0.1 and uses 0.1 / t as the lerp fraction. With fadetime 2,
    /// volume starts at 95% of its start level, is at half when t reaches 0.2, and nears 0 as t
    /// nears 0.1. A fadetime of 0.1 or less skips the loop, and the source is silenced and stopped
    /// a frame later.
    /// </summary>
    IEnumerator fadeOut(AudioFadeObject obj) {
        float t = obj.fadetime;
        float endtime = 0.1f;
        float endv = 0;

        GameObject src = (obj.source == BGTracks.source1) ? BGSources[0] : BGSources[1];
        AudioSource _as = src.GetComponent<AudioSource>();

        float startv = _as.volume;

        while (t > endtime) {
            t -= Time.deltaTime;
            float lerpamount = endtime / t;
            _as.volume = Mathf.Lerp(startv, endv, lerpamount);
            yield return null;
        }
        yield return null;
        _as.volume = 0;
        _as.Stop();

    }

    /// <summary>
    /// Checks once per frame after the first. Waiting while paused matters because a paused source
    /// reports isPlaying false, which would otherwise destroy it. Removing the object from
    /// ActiveSources before Destroy keeps later loops from reaching it.
    /// </summary>
    IEnumerator destroyAfterPlay(GameObject g) {
        bool continueplaying = true;
        while (continueplaying) {
            yield return null;
            if (!g.GetComponent<AudioSource>().isPlaying && !paused) {
                continueplaying = false;
            }
        }

        ActiveSources.Remove(g);
        Destroy(g);
    }

    /// <summary>
    /// Pauses or resumes every active effect or loop and only the background source named by
    /// CurrentBGTrack; the other background source is left as it is.
    /// </summary>
    public void PauseAudio(bool usePause) {
        paused = usePause;
        if (usePause) {
            for (int i = 0; i < ActiveSources.Count; i++) {
                if (ActiveSources[i] != null) {
                    ActiveSources[i].GetComponent<AudioSource>().Pause();
                }
            }
            AudioSource cb;
            cb = (CurrentBGTrack == BGTracks.source1) ? bgSource1.GetComponent<AudioSource>() : bgSource2.GetComponent<AudioSource>();
            cb.Pause();
        }
        else {
            for (int i = 0; i < ActiveSources.Count; i++) {
                if (ActiveSources[i] != null) {
                    ActiveSources[i].GetComponent<AudioSource>().Play();
                }
            }
            AudioSource cb;
            cb = (CurrentBGTrack == BGTracks.source1) ? bgSource1.GetComponent<AudioSource>() : bgSource2.GetComponent<AudioSource>();
            cb.Play();
        }
    }

    #region StingerMethods
    /// <summary>
    /// Stops but does not remove sources. destroyAfterPlay later removes stopped effects, but
    /// sources from CreateLoop have no such coroutine.
    /// </summary>
    private void killAllSFX() {
        for (int i = 0; i < ActiveSources.Count; i++) {
            if (ActiveSources[i] != null)
                ActiveSources[i].GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Silences effects and the current background, then plays the stinger at volume 1, capped by
    /// FXMaxVolume. Background music does not resume here.
    /// </summary>
    private void stingerOnly(int stingerID, bool fadesource, float fadeLength) {
        killAllSFX();

        if (fadesource) {
            // The current track fades over fadeLength seconds.
            AudioFadeObject fadeOut = new AudioFadeObject { fadetime = fadeLength, source = CurrentBGTrack };
            StartCoroutine("fadeOut", fadeOut);
        }
        else {
            AudioSource currentBG = (CurrentBGTrack == BGTracks.source1) ? bgSource1.GetComponent<AudioSource>() : bgSource2.GetComponent<AudioSource>();
            currentBG.Stop();
        }
        PlayClip(stingerID, AudioType.fx, 1);
    }

    /// <summary>
    /// stingerID must be in the fx library, since its length is read through the indexer before
    /// anything plays.
    /// </summary>
    public void transitionStinger(int stingerID, int bgTransition, float fadelength) {
        //start stinger sound and then crossfade to given background layer
        float stingerlength = fx[stingerID].length;

        // Fade-in starts fadelength before the stinger ends, or halfway through when the fade is
        // at least as long. A 3 s stinger with a 1 s fade waits 2 s; a 1 s stinger with a 2 s fade
        // waits 0.5 s.
        float waittime = (stingerlength > fadelength) ? stingerlength - fadelength : stingerlength / 2;

        killAllSFX();
        PlayClip(stingerID, AudioType.fx, 1);
        // The old track always fades out over a fixed 0.5 s, regardless of fadelength.
        AudioFadeObject fadeOut = new AudioFadeObject { fadetime = 0.5f, source = CurrentBGTrack };
        StartCoroutine("fadeOut", fadeOut);
        StartCoroutine(delayFadeIn(waittime, bgTransition, fadelength));
    }

    /// <summary>
    /// The target source is chosen after the wait from CurrentBGTrack at that moment, so the new
    /// clip goes to whichever source is not current then.
    /// </summary>
    private IEnumerator delayFadeIn(float time, int bgid, float fadetime) {
        yield return new WaitForSeconds(time);
        AudioFadeObject fadeIn = new AudioFadeObject { id = bgid, fadetime = fadetime, source = (CurrentBGTrack == BGTracks.source1) ? BGTracks.source2 : BGTracks.source1 };
        StartCoroutine("fadeIn", fadeIn);
    }
    #endregion

    #region Loops
    /// <summary>
    /// Plays fx clip i on a new fxSoundloop prefab at FXMaxVolume, even when that is 0, and passes
    /// the name to its AudioFXLoop component. Unlike PlayClip, no coroutine destroys this source.
    /// </summary>
    public void CreateLoop(string lname, int i) {
        if (fx.ContainsKey(i)) {
            GameObject currentSource = Instantiate(Resources.Load("Audio/prefabs/fxSoundloop")) as GameObject;
            currentSource.name = "fxloop" + lname;

            AudioSource src = currentSource.GetComponent<AudioSource>();
            src.clip = fx[i];
            src.volume = this.FXMaxVolume;

            currentSource.GetComponent<AudioFXLoop>().Init(lname);

            ActiveSources.Add(currentSource);
            currentSource.SetActive(true);

            src.Play();
        }
        else
            Debug.LogWarning("FX Library does not contain key: " + i);
    }

    public void StopLoop(string lname) {
        if (KillLoop != null) {
            KillLoop(lname);
        }
    }

    public void StopAllLoops() {
        if (KillAllLoops != null) {
            KillAllLoops();
        }
    }
    #endregion

    /// <summary>
    /// ComponentManager.RemoveComponent calls this through SendMessage. It acts only for the audio
    /// type, destroying this component and every object tagged AudioManagerItems, including
    /// background sources that Start created.
    /// </summary>
    public void RemoveThis(ComponentManager.ManagerType t) {
        if (t == MType) {
            Destroy(this);
            GameObject[] audioitems = GameObject.FindGameObjectsWithTag("AudioManagerItems");
            foreach (GameObject o in audioitems) {
                Destroy(o);
            }
        }
    }

    public void AddEvents(ComponentManager.ManagerType t) {
        if (t == MType) {
        }
    }
}
