/*
 * Holds a background track, clip key and fade length for the fade coroutines.
 */
using UnityEngine;

public class AudioFadeObject {
    public int id;
    public float fadetime;
    public AudioManager.BGTracks source;
}
