// Stand-in for the HQSound audio library: bookkeeping of what plays; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public static class HQSound
{
    // Named tracks playing now (music), with their volumes.
    public static readonly Dictionary<string, float> Playing = new Dictionary<string, float>();
    // Kept in PlayerPrefs, so a restart starts muted when the player muted it.
    public static bool Muted => PlayerPrefs.GetString("HQSound.Muted") == "True";

    public static void PreloadSound(string name) { }
    public static void PreloadMusic(string name) { }
    public static void PlayMusic(string name, float volume, bool loop) => Playing[name] = volume;
    // A one-shot sound: nothing stays playing.
    public static void PlaySound(string name) { }
    public static void StopAudio(string name) => Playing.Remove(name);

    public static void SetSingleAudioVolume(string name, float volume)
    {
        if (Playing.ContainsKey(name)) Playing[name] = volume;
    }

    public static void setMute(bool mute) => PlayerPrefs.SetString("HQSound.Muted", mute.ToString());
}
