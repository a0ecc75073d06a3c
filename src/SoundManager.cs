/*
 * Static sound entry points that load a clip by name through the asset loader and hand it to the
 * inherited effect or background players. The plain variants use LoadAssetSync and the FullPath
 * variants use LoadAssetSyncFullPath. Music clips are also kept in a name-to-clip table, so
 * nameOfMusic can later map a playing clip back to the name it was loaded with.
 */
using System;
using UnityEngine;

using Utilities;

using System.Collections.Generic;

public class SoundManager : SoundPlayer
{
	/// <summary>
	/// Holds only music clips; the first clip stored under a name stays.
	/// </summary>
	private static Dictionary<string, AudioClip> s_dic = new Dictionary<string, AudioClip>();

	public static void playEffect(string name)
	{
        AudioClip clip = (AudioClip)AsLoader.GetLoader().LoadAssetSync(name);
        if (clip == null)
        {
            // A missing clip is only logged; the null clip is still passed on to the player.
            UnityEngine.Debug.LogWarning("SoundManager AudioClip sound not found:" + name);
        }

        PlayEffect(clip);
	}

    public static void playEffectFullPath(string name)
    {
        AudioClip clip = (AudioClip)AsLoader.GetLoader().LoadAssetSyncFullPath(name);
        if (clip == null)
        {
            UnityEngine.Debug.LogWarning("SoundManager AudioClip sound not found:" + name);
        }

        PlayEffect(clip);
    }

	public static void playMusic(string name,bool bLoop = true)
	{
        AudioClip clip = (AudioClip)AsLoader.GetLoader().LoadAssetSync(name);
        if (clip == null)
        {
            UnityEngine.Debug.LogWarning("SoundManager AudioClip sound not found:" + name);
        }

        PlayBackground(clip, bLoop);

        // Even a null result is stored under the name, and later loads under that name leave the
        // entry unchanged.
        if (!s_dic.ContainsKey(name))
        {
            s_dic[name] = clip;
        }
	}
	
    public static void playMusicFullPath(string name, bool bLoop = true)
    {
        AudioClip clip = (AudioClip)AsLoader.GetLoader().LoadAssetSyncFullPath(name);
        if (clip == null)
        {
            UnityEngine.Debug.LogWarning("SoundManager AudioClip sound not found:" + name);
        }

        PlayBackground(clip, bLoop);
        if (!s_dic.ContainsKey(name))
        {
            s_dic[name] = clip;
        }
    }

   //通过AudioClip返回加载这个AudioClip时传的字符串
	public static String nameOfMusic(AudioClip ac)
	{
		// Reverse lookup by clip, linear in table size; returns null when the clip was never
		// stored by the music methods.
		if (!s_dic.ContainsValue(ac))
		{
			return null;
		}

		foreach (KeyValuePair<string, AudioClip> kv in s_dic)
		{
			if (kv.Value == ac)
				return kv.Key;
		}
		return null;
	}
}
