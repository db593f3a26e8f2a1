/*
 * Scene-wide sound player reached through the static instance. Every call shares one AudioSource,
 * so starting a clip stops whichever one was playing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 声音管理
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundEffectManager : MonoBehaviour {
    public static SoundEffectManager instance;

    public AudioClip buttonClip;

    public AudioClip shuidiClip;

    public AudioClip beginClip;
    [TooltipAttribute("对战场景人物出现")]
    public AudioClip characterApper;

    private AudioSource audioSource;

    public void Start()
    {
        // instance is assigned in Start, not Awake, so it is only set once this object has
        // started.
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="clip">音频片段</param>
    public void Play(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    /// <summary>
    /// Plays the characterApper clip.
    /// </summary>
    public void CharacterApperPlay()
    {
        Play(characterApper);
    }

}
