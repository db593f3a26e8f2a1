/*
 * Plays a character's sound effects through its own AudioSource, with one clip assigned per effect
 * type.
 */
using UnityEngine;

/// <summary>
/// 角色音效
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CharacterSoundEffect : MonoBehaviour
{
    public AudioClip deathClip;
    public AudioClip attackClip;
    public AudioClip dodgeClip;
    public AudioClip beginClip;
    public AudioClip zhuangjiClip;

    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }



    public void SoundEffectPlay(CharacterSoundEffectType type)
    {
        if (type == CharacterSoundEffectType.Death)
        {
            audioSource.clip = deathClip;
        }
        else if (type == CharacterSoundEffectType.Attack)
        {
            audioSource.clip = attackClip;
        }
        else if (type == CharacterSoundEffectType.Dodge)
        {
            audioSource.clip = dodgeClip;
        }
        else if (type == CharacterSoundEffectType.Zhuangji)
        {
            audioSource.clip = zhuangjiClip;
        }

        // Any type other than the four handled keeps the previous clip and replays it. Setting
        // clip restarts playback, cutting off any sound still playing.
        audioSource.Play();
    }

    public void BeginSoundEffect()
    {
        audioSource.clip = beginClip;
        audioSource.Play();
    }
}
