/*
 * Relays audio requests through static events, so callers need no reference to the audio manager.
 * Each Audio_ method raises one matching event, and raising it with no subscribers does nothing.
 * Subscribers attach to the events directly, as AudioManager does while enabled, and a multicast
 * event runs its handlers in subscription order.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour {

    #region Delegates
    /// <summary>
    /// The signatures match the AudioManager handlers, so those methods can attach directly.
    /// </summary>
    public delegate void am_addclip(int i, string name, AudioManager.AudioType type);
    public delegate void am_removeclip(int i, AudioManager.AudioType type);
    public delegate void am_addallclips(Dictionary<int, AudioClip> clips, AudioManager.AudioType type);
    public delegate void am_removeallclips(AudioManager.AudioType type);
    /// <summary>
    /// The default volume applies only when the delegate is invoked without one; Audio_PlayClip
    /// always passes its own.
    /// </summary>
    public delegate void am_playclip(int i, AudioManager.AudioType type, float volume = 1);
    public delegate void am_crossfade(int id, float time);
    public delegate void am_pause(bool usePause);
    public delegate void am_stingeronly(int stingerID, bool fadesource, float fadeLength);
    public delegate void am_stingertransition(int stingerID, int bgTransition, float fadelength);
    #endregion

    #region Events
    /// <summary>
    /// Static, so subscriptions are shared by every EventManager instance and outlive any one of
    /// them.
    /// </summary>
    public static event am_addclip am_addclipEvent;
    public static event am_removeclip am_removeclipEvent;
    public static event am_addallclips am_addallclipsEvent;
    public static event am_removeallclips am_removeallclipsEvent;
    public static event am_playclip am_playclipEvent;
    public static event am_crossfade am_crossfadeEvent;
    public static event am_pause am_pauseEvent;
    public static event am_stingeronly am_stingeronlyEvent;
    public static event am_stingertransition am_stingertransitionEvent;
    #endregion

    #region Event Methods
    public static void Audio_AddClip(int i, string name, AudioManager.AudioType type) {
        // The null check makes each raise a no-op when nothing has subscribed.
        if (am_addclipEvent != null) {
            am_addclipEvent(i, name, type);
        }
    }

    public static void Audio_RemoveClip(int i, AudioManager.AudioType type) {
        if (am_removeclipEvent != null) {
            am_removeclipEvent(i, type);
        }
    }

    public static void Audio_AddAllClips(Dictionary<int, AudioClip> clips, AudioManager.AudioType type) {
        if (am_addallclipsEvent != null) {
            am_addallclipsEvent(clips, type);
        }
    }

    public static void Audio_RemoveAllClips(AudioManager.AudioType type) {
        if (am_removeallclipsEvent != null) {
            am_removeallclipsEvent(type);
        }
    }

    /// <summary>
    /// volume defaults to 1, and AudioManager caps it at the matching maximum.
    /// </summary>
    public static void Audio_PlayClip(int i, AudioManager.AudioType type, float volume = 1) {
        if (am_playclipEvent != null) {
            am_playclipEvent(i, type, volume);
        }
    }

    public static void Audio_CrossFade(int id, float time) {
        if (am_crossfadeEvent != null) {
            am_crossfadeEvent(id, time);
        }
    }

    /// <summary>
    /// true pauses and false resumes.
    /// </summary>
    public static void Audio_Pause(bool usePause) {
        if (am_pauseEvent != null) {
            am_pauseEvent(usePause);
        }
    }

    public static void Audio_StingerOnly(int stingerID, bool fadesource, float fadeLength) {
        if (am_stingeronlyEvent != null) {
            am_stingeronlyEvent(stingerID, fadesource, fadeLength);
        }
    }

    /// <summary>
    /// The handler reads the stinger from the fx library by key before anything plays.
    /// </summary>
    public static void Audio_StingerTransition(int stingerID, int bgTransition, float fadeLength) {
        if (am_stingertransitionEvent != null) {
            am_stingertransitionEvent(stingerID, bgTransition, fadeLength);
        }
    }
    #endregion
}
