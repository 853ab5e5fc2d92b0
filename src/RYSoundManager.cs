/*
 * Plays one looping music track on a dedicated AudioSource, and sound effects on a pool of at most
 * kMaxSFXSources AudioSources added to the same GameObject, which SharedInstance creates under the
 * utility controller on first use. Clips are looked up by their enum name in the audio asset
 * bundle, then in Resources/Sounds, and are cached. A delayed play waits in the PlayAfter
 * coroutine; a waiting effect is kept in mDelayedSFX so its source counts as busy and CleareAllSFX
 * can cancel it. The music and sound settings are read from PlayerPrefs on each play call, so a
 * change applies from the next call.
 */
using System.Collections;
using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects; the clips come from the audio asset bundle.
/// Music and sound follow the player's settings (PlayerPrefs music_enabled / sound_enabled).
/// </summary>
public class RYSoundManager : MonoBehaviour
{
    #region VARIABLES

    private const string kMusicEnabledKey = "music_enabled";
    private const string kSoundEnabledKey = "sound_enabled";
    private const string kClipResourceFolder = "Sounds/";
    private const int kMaxSFXSources = 16;

    private static RYSoundManager mGlobalRef;

    private AudioSource mMusicSource;
    private AudioClips mCurrentMusic;
    private readonly List<AudioSource> mSFXSources = new List<AudioSource>();
    /// <summary>
    /// The clip last given to each source; an entry is overwritten when the source is reused and
    /// cleared only by CleareAllSFX, so it can name a finished clip.
    /// </summary>
    private readonly Dictionary<AudioSource, AudioClips> mSFXClipOfSource = new Dictionary<AudioSource, AudioClips>();
    private readonly Dictionary<AudioClips, AudioClip> mClipCache = new Dictionary<AudioClips, AudioClip>();
    /// <summary>
    /// The pending coroutine of each effect source still waiting on its delay; PlayAfter removes
    /// the entry when the wait ends.
    /// </summary>
    private readonly Dictionary<AudioSource, Coroutine> mDelayedSFX = new Dictionary<AudioSource, Coroutine>();

    #endregion

    #region SINGLETON

    public static RYSoundManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            GameObject controller = RYUtilityManagerController.GetController();
            GameObject soundObject = new GameObject("RYSoundManager");
            soundObject.transform.SetParent(controller.transform);
            mGlobalRef = soundObject.AddComponent<RYSoundManager>();
            // Initialize runs right after AddComponent, so the music source exists before the
            // first caller gets the instance.
            mGlobalRef.Initialize();
        }
        return mGlobalRef;
    }

    void Initialize()
    {
        mMusicSource = gameObject.AddComponent<AudioSource>();
        mMusicSource.playOnAwake = false;
        mMusicSource.loop = true;
    }

    #endregion

    #region SETTINGS

    bool IsMusicEnabled()
    {
        // A missing key reads as 1, so music is on until the player turns it off.
        return PlayerPrefs.GetInt(kMusicEnabledKey, 1) != 0;
    }

    bool IsSoundEnabled()
    {
        return PlayerPrefs.GetInt(kSoundEnabledKey, 1) != 0;
    }

    AudioClip GetClip(AudioClips inClip)
    {
        AudioClip clip;
        // A cached null is not returned, so a clip found in neither place is looked up again on
        // each request.
        if (mClipCache.TryGetValue(inClip, out clip) && clip != null)
        {
            return clip;
        }
        string clipName = inClip.ToString();
        clip = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eAudioAssetBundle, clipName) as AudioClip;
        if (clip == null)
        {
            clip = Resources.Load<AudioClip>(kClipResourceFolder + clipName);
        }
        mClipCache[inClip] = clip;
        return clip;
    }

    #endregion

    #region MUSIC

    /// <summary>
    /// Plays a music track in a loop. A track already playing goes on, unless inRestart asks to start it again.
    /// </summary>
    public void PlayBGMusic(AudioClips inClip, bool inRestart = false, float inDelay = 0f, float inVolume = 0.6f)
    {
        if (!IsMusicEnabled())
        {
            return;
        }
        // The same track keeps its position and only takes the new volume; a track still waiting
        // on its delay reports isPlaying false and so is set up again.
        if (!inRestart && IsBGMusicPlaying(inClip))
        {
            mMusicSource.volume = inVolume;
            return;
        }
        mMusicSource.Stop();
        mCurrentMusic = inClip;
        mMusicSource.clip = GetClip(inClip);
        mMusicSource.volume = inVolume;
        mMusicSource.loop = true;
        if (inDelay > 0f)
        {
            // The music coroutine is not kept in mDelayedSFX, so CleareAllSFX does not cancel it.
            StartCoroutine(PlayAfter(mMusicSource, inDelay));
        }
        else
        {
            mMusicSource.Play();
        }
    }

    public bool IsBGMusicPlaying(AudioClips inClip)
    {
        return mMusicSource.isPlaying && mCurrentMusic == inClip;
    }

    public void StopAllBGMusic()
    {
        mMusicSource.Stop();
    }

    #endregion

    #region SOUND EFFECTS

    public void PlaySFX(AudioClips inClip, bool loop = false, float delay = 0f, float pitch = 1f, float volume = 1f)
    {
        if (!IsSoundEnabled())
        {
            return;
        }
        // When all the pooled sources are busy, the effect is dropped.
        AudioSource source = GetFreeSFXSource();
        if (source == null)
        {
            return;
        }
        source.clip = GetClip(inClip);
        source.loop = loop;
        source.pitch = pitch;
        source.volume = volume;
        mSFXClipOfSource[source] = inClip;
        if (delay > 0f)
        {
            // Stored so the source stays reserved during the wait and CleareAllSFX can stop the
            // pending play.
            mDelayedSFX[source] = StartCoroutine(PlayAfter(source, delay));
        }
        else
        {
            source.Play();
        }
    }

    public bool IsSFXPlaying(AudioClips inClip)
    {
        foreach (KeyValuePair<AudioSource, AudioClips> playing in mSFXClipOfSource)
        {
            // A source waiting on its delay counts as playing its clip, since isPlaying is still
            // false then.
            if (playing.Value == inClip && (playing.Key.isPlaying || mDelayedSFX.ContainsKey(playing.Key)))
            {
                return true;
            }
        }
        return false;
    }

    public void StopLoopedSFX()
    {
        for (int i = 0; i < mSFXSources.Count; i++)
        {
            if (mSFXSources[i].loop)
            {
                mSFXSources[i].Stop();
                mSFXSources[i].loop = false;
            }
        }
    }

    public void PauseSFXSound()
    {
        for (int i = 0; i < mSFXSources.Count; i++)
        {
            // A paused source reports isPlaying false, so GetFreeSFXSource treats it as free for
            // the next effect.
            mSFXSources[i].Pause();
        }
    }

    public void CleareAllSFX()
    {
        // The coroutines are stopped before the table is cleared, so no delayed effect starts
        // after this call.
        foreach (Coroutine pending in mDelayedSFX.Values)
        {
            if (pending != null)
            {
                StopCoroutine(pending);
            }
        }
        mDelayedSFX.Clear();
        for (int i = 0; i < mSFXSources.Count; i++)
        {
            mSFXSources[i].Stop();
            mSFXSources[i].loop = false;
        }
        mSFXClipOfSource.Clear();
    }

    AudioSource GetFreeSFXSource()
    {
        for (int i = 0; i < mSFXSources.Count; i++)
        {
            // A source is free when it is neither playing nor reserved by a pending delay.
            if (!mSFXSources[i].isPlaying && !mDelayedSFX.ContainsKey(mSFXSources[i]))
            {
                return mSFXSources[i];
            }
        }
        // The pool grows by one source per call that finds none free, up to kMaxSFXSources.
        if (mSFXSources.Count >= kMaxSFXSources)
        {
            return null;
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        mSFXSources.Add(source);
        return source;
    }

    IEnumerator PlayAfter(AudioSource inSource, float inDelay)
    {
        yield return new WaitForSeconds(inDelay);
        mDelayedSFX.Remove(inSource);
        // Music checks its setting again after the delay; an effect plays whatever the sound
        // setting is by then.
        if (inSource != mMusicSource || IsMusicEnabled())
        {
            inSource.Play();
        }
    }

    #endregion
}
