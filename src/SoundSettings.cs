/*
 * Keeps a mute flag in PlayerPrefs under one key. An unset key reads as 0, so sound defaults to
 * on.
 */
using UnityEngine;

public class SoundSettings
{
    public static bool isSoundOn()
    {
        return PlayerPrefs.GetInt("SoundMute") == 0;
    }

    public static void setSoundOn(bool bOn)
    {
        PlayerPrefs.SetInt("SoundMute", !bOn ? 1 : 0);
    }
}
