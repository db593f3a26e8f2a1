/*
 * Adds a click sound to a Button on the same object. It uses its own clip if one is set, otherwise
 * the manager's buttonClip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SoundPlay : MonoBehaviour
{
    public AudioClip clip;

    void Start()
    {
        if (GetComponent<Button>()!=null)
        {
            if (clip == null)
            {
                // The manager and its buttonClip are looked up at click time, not when the
                // listener is added.
                GetComponent<Button>().onClick.AddListener(() => ButtonToClick(SoundEffectManager.instance.buttonClip));
            }
            else
            {
                GetComponent<Button>().onClick.AddListener(() => ButtonToClick(clip));
            }
            
        }
    }

    public void ButtonToClick(AudioClip clip)
    {
        SoundEffectManager.instance.Play(clip);
    }
}
