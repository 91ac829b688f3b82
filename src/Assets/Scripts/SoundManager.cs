/*
 * Plays looping background music on one AudioSource and effects on another. Each clip is loaded
 * from Resources by its enum name on first use and then kept in a dictionary. Every play call
 * checks GameDataManager.IsOpenSound, so with sound off nothing starts. PauseBGM silences both
 * sources, and the parameterless PlayBGM resumes the current track once sound is back on. Instance
 * is only set in Awake, so callers need this component to have woken first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音名（Resources下的AudioClip名）
/// </summary>
public enum SoundName
{
    bgm,
    button,
    footSteps,
    ignition,
    ghostAppearBgm,
    ghostAppear,
    gear,
    Put,
    pourOil,
    lastroom,
    knockOnWood,
    dirveCar,
    brakeCar,
    Lock,
    waterPumping,
    stoneMobile,
    river,
    randomMusic,
    putOutFire,
    pickup,
    phonographRight,
    phonographLeft,
    jump,
    fetchWater,
    explosion,
    engine,
    eighthTaiJiRotation,
    daggerLoose,
    cut,
    Woodendoor,
    TaijiRotation,
    Rotatingdisk,
    PryWoodenFence,
    Phonevideobackground,
    Openthecoffin,
    OpentheWoodenCase,
    LackElectricity,
    Irongate,
    Hedug,
    Amatch
}

/// <summary>
/// 背景音乐和音效；关掉声音时什么都不播
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;
    private Dictionary<SoundName, AudioClip> m_Clips = new Dictionary<SoundName, AudioClip>();

    private void Awake()
    {
        Instance = this;
        // Looping is set once here, so every track given to PlayBGM repeats until it is paused.
        m_ASBGM.loop = true;
    }

    private AudioClip GetClip(SoundName Name)
    {
        AudioClip clip;
        if (!m_Clips.TryGetValue(Name, out clip))
        {
            // Name.ToString() gives the member's text, so each member must match a clip name under
            // a Resources folder exactly; for example, SoundName.pourOil loads "pourOil".
            clip = Resources.Load<AudioClip>(Name.ToString());
            // A clip that failed to load is cached as null too, so later calls get null straight
            // from the dictionary without loading again.
            m_Clips.Add(Name, clip);
        }
        return clip;
    }

    public void PlayBGM(SoundName Name)
    {
        AudioClip clip = GetClip(Name);
        // Returning early when the same clip is already playing keeps the track from restarting on
        // repeated calls.
        if (m_ASBGM.clip == clip && m_ASBGM.isPlaying) return;
        m_ASBGM.clip = clip;
        PlayBGM();
    }

    /// <summary>
    /// 继续播放背景音乐
    /// </summary>
    public void PlayBGM()
    {
        // The null check covers a call before any track was chosen, or a track whose clip did not
        // load.
        if (GameDataManager.IsOpenSound && m_ASBGM.clip != null)
            m_ASBGM.Play();
    }

    /// <summary>
    /// 暂停背景音乐（关声音时），循环音效也停掉
    /// </summary>
    public void PauseBGM()
    {
        m_ASBGM.Pause();
        // Effects are stopped, not paused, so a looping effect started by PlayLoopEffect does not
        // come back when the music resumes.
        m_ASEffect.Stop();
    }

    public void PlayEffect(SoundName Name)
    {
        // PlayOneShot leaves m_ASEffect.clip unchanged, so a loop set by PlayLoopEffect keeps its
        // clip.
        if (GameDataManager.IsOpenSound)
            m_ASEffect.PlayOneShot(GetClip(Name));
    }

    public void PlayButtonEffect()
    {
        PlayEffect(SoundName.button);
    }

    /// <summary>
    /// 音效放到m_ASEffect上播放（循环由调用者设loop）
    /// </summary>
    public void PlayLoopEffect(SoundName Name)
    {
        // The clip is assigned even with sound off, but turning sound back on does not start it,
        // since PlayBGM() only plays the music source.
        m_ASEffect.clip = GetClip(Name);
        if (GameDataManager.IsOpenSound)
            m_ASEffect.Play();
    }
}
