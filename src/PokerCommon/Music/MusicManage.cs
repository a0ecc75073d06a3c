using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Music
{
    /// <summary>
    /// 音乐音效管理: plays the sounds of lib_Music.xml by number (MusicLib), or a clip by its path.
    /// Each kind of sound is a channel: the two background musics loop and hold one clip each, the
    /// tutorial and match narrations play one clip at a time, every sound effect number gets its own
    /// source. Nothing plays while sound is off (SoundSettings, kept in PlayerPrefs), and a channel
    /// stopped with StopMusic stays silent until ResumeMusic; a background music asked for meanwhile
    /// starts when its channel may play again.
    /// </summary>
    public class MusicManage
    {
        private const string TAG = "MusicManage ";

        /// <summary>
        /// Channel of a sound, as column 1 of lib_Music.xml numbers it.
        /// </summary>
        public enum AudioSourceType
        {
            Type_BgMusic = 0,
            Type_Sound = 1,
            Type_BgMusic2 = 2,
            Type_Special_Match = 3,
            Type_Special_Teach = 4,
        }

        private class Track
        {
            public AudioSourceType type;
            public string num;
            public AudioSource source;
        }

        private static GameObject root;
        private static List<Track> tracks = new List<Track>();
        private static HashSet<AudioSourceType> stoppedTypes = new HashSet<AudioSourceType>();
        private static Dictionary<AudioSourceType, float> volumes = new Dictionary<AudioSourceType, float>();

        public static void PlayMusicByNum(string num, AudioSourceType type)
        {
            PlayByNum(num, (int)type, -1);
        }

        /// <summary>
        /// Plays sound number num on the channel lib_Music.xml gives it. iLoop: -1 loops the
        /// background channels and plays the others once, 0 once, 1 looped.
        /// </summary>
        public static void PlayMusicByNum(string num, int iLoop = -1)
        {
            PlayByNum(num, -1, iLoop);
        }

        public static void PlayMusic(string path, AudioSourceType type, int iLoop = -1)
        {
            Play(path, type, path, iLoop);
        }

        /// <summary>
        /// iType below 0 takes the channel from lib_Music.xml.
        /// </summary>
        private static void PlayByNum(string num, int iType, int iLoop)
        {
            ConfInfo_MusicLib conf = MusicLib.GetMusicConfInfo(num);
            if (conf == null)
            {
                Debug.LogWarning(TAG + "no sound num=" + num);
                return;
            }
            AudioSourceType type = iType < 0 ? conf.audioSourceType : (AudioSourceType)iType;
            Play(conf.musicArr_MultipleLanguages[(int)Happy_BuYu.GlobalVO.BY_CenterServerManage.languageType], type, num, iLoop);
        }

        private static void Play(string path, AudioSourceType type, string num, int iLoop)
        {
            bool isBg = IsBgMusic(type);
            if (string.IsNullOrEmpty(path) || (!isBg && !CanPlay(type)))
            {
                return;
            }
            AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (clip == null)
            {
                Debug.LogWarning(TAG + "no clip path=" + path);
                return;
            }
            Track track = GetTrack(type, type == AudioSourceType.Type_Sound ? num : null);
            if (isBg && track.source.clip == clip && track.source.isPlaying)
            {
                return;
            }
            track.num = num;
            track.source.clip = clip;
            track.source.loop = iLoop < 0 ? isBg : iLoop > 0;
            track.source.volume = GetVolume(type);
            track.source.Stop();
            if (CanPlay(type))
            {
                track.source.Play();
            }
        }

        /// <summary>
        /// Stops a channel and keeps it silent until ResumeMusic.
        /// </summary>
        public static void StopMusic(AudioSourceType type)
        {
            stoppedTypes.Add(type);
            foreach (Track track in tracks)
            {
                if (track.type == type)
                {
                    track.source.Stop();
                }
            }
        }

        /// <summary>
        /// Lets a channel play again; a background music goes on with its clip.
        /// </summary>
        public static void ResumeMusic(AudioSourceType type)
        {
            stoppedTypes.Remove(type);
            RestartBgMusic();
        }

        /// <summary>
        /// Stops whatever plays under sound number num.
        /// </summary>
        public static void StopSoundEffect(string num)
        {
            foreach (Track track in tracks)
            {
                if (track.num == num)
                {
                    track.source.Stop();
                }
            }
        }

        public static bool IsPlayingMusic(AudioSourceType type)
        {
            return tracks.Exists(track => track.type == type && track.source.isPlaying);
        }

        public static void ChangeMusicVolum(AudioSourceType type, float fVolume)
        {
            volumes[type] = fVolume;
            foreach (Track track in tracks)
            {
                if (track.type == type)
                {
                    track.source.volume = fVolume;
                }
            }
        }

        public static bool GetMusicOnOff()
        {
            return SoundSettings.isSoundOn();
        }

        /// <summary>
        /// Saves the sound setting; off silences everything, on brings the background musics back.
        /// </summary>
        public static void SetMusicOnOff(bool isOn)
        {
            SoundSettings.setSoundOn(isOn);
            PlayerPrefs.Save();
            if (!isOn)
            {
                foreach (Track track in tracks)
                {
                    track.source.Stop();
                }
            }
            RestartBgMusic();
        }

        /// <summary>
        /// Ends all sound of the scene: sources, stopped channels and volumes go.
        /// </summary>
        public static void Destroy()
        {
            if (root != null)
            {
                Object.Destroy(root);
            }
            root = null;
            tracks.Clear();
            stoppedTypes.Clear();
            volumes.Clear();
        }

        private static bool IsBgMusic(AudioSourceType type)
        {
            return type == AudioSourceType.Type_BgMusic || type == AudioSourceType.Type_BgMusic2;
        }

        private static bool CanPlay(AudioSourceType type)
        {
            return GetMusicOnOff() && !stoppedTypes.Contains(type);
        }

        private static float GetVolume(AudioSourceType type)
        {
            float fVolume;
            return volumes.TryGetValue(type, out fVolume) ? fVolume : 1f;
        }

        private static void RestartBgMusic()
        {
            foreach (Track track in tracks)
            {
                if (IsBgMusic(track.type) && CanPlay(track.type) && track.source.clip != null && !track.source.isPlaying)
                {
                    track.source.Play();
                }
            }
        }

        /// <summary>
        /// The source of a channel, or of one sound number on the effects channels.
        /// </summary>
        private static Track GetTrack(AudioSourceType type, string num)
        {
            Track track = tracks.Find(t => t.type == type && (num == null || t.num == num));
            if (track == null)
            {
                if (root == null)
                {
                    root = new GameObject("MusicManage");
                    Object.DontDestroyOnLoad(root);
                }
                track = new Track();
                track.type = type;
                track.source = root.AddComponent<AudioSource>();
                tracks.Add(track);
            }
            return track;
        }
    }
}
