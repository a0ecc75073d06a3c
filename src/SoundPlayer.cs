using UnityEngine;
using SoundComm;

/// <summary>
/// 声音播放: one monitor for the effects and one for the background music, on objects kept across
/// scenes; nothing plays while the sound is switched off (SoundSettings).
/// </summary>
public class SoundPlayer
{
    private static SoundMonitor s_effect;
    private static SoundMonitor s_background;

    private static SoundMonitor GetMonitor(ref SoundMonitor monitor, string name)
    {
        if (monitor == null)
        {
            GameObject go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
            monitor = go.AddComponent<SoundMonitor>();
        }
        return monitor;
    }

    public static void PlayEffect(AudioClip clip)
    {
        if (clip != null && SoundSettings.isSoundOn())
        {
            GetMonitor(ref s_effect, "SoundEffect").Play(clip, false);
        }
    }

    public static void PlayBackground(AudioClip clip, bool bLoop)
    {
        if (clip != null && SoundSettings.isSoundOn())
        {
            GetMonitor(ref s_background, "SoundBackground").Play(clip, bLoop);
        }
    }
}
