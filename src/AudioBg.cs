/*
 * Plays background music through one AudioSource held by a persistent singleton, and caches each
 * clip it loads by name. On first use, Inst creates a "BGMusic" object with an AudioSource and
 * this component; Awake registers the instance and keeps it across scene loads. LoadAudio fills
 * the cache, PlayMusic and PreLoadMusic put a cached clip on the source, and UnloadMusic releases
 * the source clip and every cached clip, then empties the cache.
 */
using System.Collections.Generic;
using At.Networking;
using UnityEngine;

public class AudioBg : MonoBehaviour
{
    public static readonly string BG_MUSIC_MENU = "music_BgMusic_Menu";
    public static readonly string BG_MUSIC_RESULT = "music_BgMusic_Result";
    public AudioSource mAudio;

    private static AudioBg inst;
    public const string LoadingBgm = "loading";
    public const string LoginBgm = "loginBGM";

    public const string MainChildrenBtnBgm = "mainBGM_child";
    public const string MainNormalBtnBgm = "mainBGM_nochild";

    public const string ReadyChildren = "ready_child";

    public const string ReadyClassic = "ready_hotDance";
    public const string SettleChildren = "end_childBGM";

    public const string SettleClassic = "end_hotDanceBGM";
    public const string MainWorldBtnBGM = "world_BGM";

    /// <summary>
    /// Cache keyed by clip name. Entries stay until UnloadMusic clears them, so playing the same
    /// name again loads the asset only once.
    /// </summary>
    private Dictionary<string, AudioClip> audioDict = new Dictionary<string, AudioClip>();

    public void PlayMusic(string musicName, bool isLoop = true)
    {
        mAudio.clip = LoadAudio(musicName);
        mAudio.loop = isLoop;
        mAudio.Play();
    }

    /// <summary>
    /// Sets the clip without starting it, so the parameterless PlayMusic can start it later.
    /// </summary>
    public void PreLoadMusic(string musicName)
    {
        mAudio.clip = LoadAudio(musicName);
    }

    public void StopMusic()
    {
        mAudio.Stop();
    }

    public void UnloadMusic()
    {
        if (mAudio.clip != null)
        {
            Resources.UnloadAsset(mAudio.clip);
            mAudio.clip = null;
        }
        foreach (var items in audioDict)
        {
            Resources.UnloadAsset(items.Value);
        }
        // Emptying the cache makes the next LoadAudio of any name load the asset again.
        audioDict.Clear();
    }

    public void PlayMusic()
    {
        mAudio.Play();
    }

    public void SetVolume(float vol)
    {
        mAudio.volume = vol;
    }

    public bool IsPlaying
    {
        get { return mAudio.isPlaying; }
    }

    public static AudioBg Inst
    {
        get
        {
            // Adding AudioBg below runs its Awake, which already sets inst. The lines after it
            // attach the AudioSource to the new instance.
            if (inst == null)
            {
                GameObject obj = new GameObject("BGMusic");
                AudioSource audioSource = NGUITools.AddMissingComponent<AudioSource>(obj);
                AudioBg bgMusic = NGUITools.AddMissingComponent<AudioBg>(obj);
                bgMusic.mAudio = audioSource;
                inst = bgMusic;
            }
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
        DontDestroyOnLoad(gameObject);
    }

    public AudioClip LoadAudio(string clipName)
    {
        // The load result is cached even when it is null, so a missing clip is not tried again
        // until UnloadMusic clears the cache.
        if (audioDict.ContainsKey(clipName) == false)
        {
            audioDict.Add(clipName, GameAssetMgr.LoadAsset<AudioClip>(EAssetType.Audio, clipName,""));
        }
        return audioDict[clipName];
    }
}
