using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Sound kinds callers pass to AudioManager.Play.
    /// </summary>
    public enum AudioCategory
    {
        Effect,
    }

    public enum AudioPriority
    {
        Default,
    }

    public enum AudioTypes
    {
        UI,
    }

    public enum eAudioPlayType
    {
        ATTENPT_TYPE_UI,
    }

    public enum EAudioType
    {
        EAT_Sound,
    }

    public enum ESoundType
    {
        EST_SE,
        UI,
    }

    /// <summary>
    /// Music and sound effects with their mute settings (kept in PlayerPrefs). There is no
    /// sound device: nothing is heard; the music track is kept until stopped.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        public enum AudioCategory
        {
            UI,
            Game,
        }

        public enum EAudioType
        {
            EAT_UI,
        }

        public enum ETag
        {
            ET_Effect,
        }

        public enum eAutoToAudioSource
        {
            eATAS_UIAudioSource,
        }

        const string mMuteMusicKey = "MuteMusic";
        const string mMuteEffectKey = "MuteEffect";

        GameObject mAudioObject;
        AudioSource mBgmSource;
        string mBgm;

        /// <summary>
        /// The music source; its volume is the music volume.
        /// </summary>
        public AudioSource BgmSource
        {
            get { return mBgmSource; }
        }

        public bool MuteOfMusic
        {
            get { return PlayerPrefs.GetInt(mMuteMusicKey, 0) != 0; }
            set
            {
                PlayerPrefs.SetInt(mMuteMusicKey, value ? 1 : 0);
                if (mBgmSource != null)
                {
                    mBgmSource.mute = value;
                }
            }
        }

        public bool MuteOfAudioEffect
        {
            get { return PlayerPrefs.GetInt(mMuteEffectKey, 0) != 0; }
            set { PlayerPrefs.SetInt(mMuteEffectKey, value ? 1 : 0); }
        }

        /// <summary>
        /// Builds the music source, muted as saved.
        /// </summary>
        public void Init()
        {
            if (mAudioObject != null)
            {
                return;
            }
            mAudioObject = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(mAudioObject);
            mBgmSource = mAudioObject.AddComponent<AudioSource>();
            mBgmSource.loop = true;
            mBgmSource.mute = MuteOfMusic;
        }

        /// <summary>
        /// A one-shot effect, or the music when the name is a BGM track.
        /// </summary>
        public void Play(string name)
        {
            Play(name, IsBgm(name));
        }

        /// <summary>
        /// loop: the name becomes the music track (replacing the last one).
        /// </summary>
        public void Play(string name, bool loop)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            if (loop)
            {
                mBgm = name;
                if (mBgmSource != null)
                {
                    mBgmSource.mute = MuteOfMusic;
                }
            }
        }

        /// <summary>
        /// A sound of the kind given (channel, category or priority); music when it is a BGM
        /// track.
        /// </summary>
        public void Play(string name, object kind)
        {
            Play(name, IsBgm(name));
        }

        public void Stop(string name)
        {
            if (name == mBgm)
            {
                mBgm = null;
            }
        }

        /// <summary>
        /// Stops everything (at logout).
        /// </summary>
        public void Destroy()
        {
            mBgm = null;
        }

        static bool IsBgm(string name)
        {
            return name != null && name.ToUpperInvariant().Contains("BGM");
        }
    }
}
