/*
 * Settings panel with toggles for music, sound effects and language. Music and sound states are
 * stored in PlayerPrefs as 1 or 0, and both default to on. Each handler reads the stored state,
 * flips it on a click or keeps it on init, then saves it and updates the button sprite and label.
 * The language button raises the stored index and asks LanguageManage to translate all texts
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUpManage : MonoBehaviour
{
    #region References
    Button musicBtn;
    Button soundEffectBtn;
    Button languageBtn;

    public Sprite[] setupSprites;
    #endregion References

    void Start()
    {
        musicBtn = transform.Find("MusicBtn").GetComponent<Button>();
        soundEffectBtn = transform.Find("SoundEffectBtn").GetComponent<Button>();
        languageBtn = transform.Find("LanguageBtn").GetComponent<Button>();
        musicBtn.onClick.AddListener(delegate () { MusicFunction(false); });
        soundEffectBtn.onClick.AddListener(delegate () { SoundEffectFunction(false); });
        languageBtn.onClick.AddListener(delegate () { LanguageFunction(false); });

        MusicFunction(true);
        SoundEffectFunction(true);
        LanguageFunction(true);
    }
    
    void MusicFunction(bool init)
    {
        bool boolCode = PlayerPrefs.GetInt("Music", 1) == 0 ? false : true;
        // With init true the stored value is only shown and written back. A click inverts it, so a
        // stored 1 becomes 0 and the button shows setupSprites[1].
        boolCode = init ? boolCode : !boolCode;
        if (boolCode)
        {
            musicBtn.GetComponent<Image>().sprite = setupSprites[0];
            PlayerPrefs.SetInt("Music", 1);
            musicBtn.GetComponentInChildren<LanguageText>().Text = "开启";
        }
        else
        {
            musicBtn.GetComponent<Image>().sprite = setupSprites[1];
            PlayerPrefs.SetInt("Music", 0);
            musicBtn.GetComponentInChildren<LanguageText>().Text = "关闭";
        }
    }

    void SoundEffectFunction(bool init)
    {
        bool boolCode = PlayerPrefs.GetInt("SoundEffect", 1) == 0 ? false : true;
        boolCode = init ? boolCode : !boolCode;
        if (boolCode)
        {
            soundEffectBtn.GetComponent<Image>().sprite = setupSprites[0];
            PlayerPrefs.SetInt("SoundEffect", 1);
            soundEffectBtn.GetComponentInChildren<LanguageText>().Text = "开启";
        }
        else
        {
            soundEffectBtn.GetComponent<Image>().sprite = setupSprites[1];
            PlayerPrefs.SetInt("SoundEffect", 0);
            soundEffectBtn.GetComponentInChildren<LanguageText>().Text = "关闭";
        }
    }

    void LanguageFunction(bool init)
    {
        int code = PlayerPrefs.GetInt("Language", 0);
        // With init true nothing happens. A click raises the index with no upper bound, and
        // LanguageManage resets an index that is out of range to 0, so repeated clicks cycle
        // through the languages.
        if (!init)
        {
            code++;
            PlayerPrefs.SetInt("Language", code);
            LanguageManage.instance.LanguageChange();
        }
    }
}
