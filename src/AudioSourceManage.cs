/*
 * Mutes this object's AudioSource at start when the saved Music or SoundEffect preference is 0.
 */
using UnityEngine;

public class AudioSourceManage : MonoBehaviour {

    public AudioType audioType;

	// Use this for initialization
	void Start () {
        string key = audioType == AudioType.Music ? "Music" : "SoundEffect";
        // A missing key defaults to 1, so audio stays unmuted until a 0 is saved.
        GetComponent<AudioSource>().mute = PlayerPrefs.GetInt(key, 1) == 0 ? true : false;
    }

	
}
