/*
 * Shows the match result. It hides the battle objects, stops the BGM and notifies the network
 * layer of the outcome. It then fades the panel in stage by stage: background, result text, level,
 * badge parts, and finally the return and rematch buttons. A "billingInformation" event may update
 * AvatarInfo.level while the fades run; the level display is refreshed at the end so the new value
 * shows.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class VictoryOrFailurePanel : MonoBehaviour
{
    private Text victoryOrFailureText;

    private Text levelText;

    private VictoryOrDefeat vod;

    private Button returnBtn;

    [HideInInspector]
    public bool victoryOrFailure;

    private GameObject rotateLight;

    private Button matchBtn;

    /// <summary>
    /// Static so it outlives the scene change; it is set when the rematch button loads the main
    /// scene.
    /// </summary>
    public static bool isRematch = false;

    public GameObject[] hideObjects;

    // Use this for initialization
    void Start()
    {
        SoundEffectManager.instance.Play(SoundEffectManager.instance.beginClip);

        // Registered before "gameOver" is fired, so a reply raised from that event still reaches
        // BillingInformation.
        KBEngine.Event.registerOut("billingInformation", this, "BillingInformation");

        KBEngine.Event.fireIn("gameOver", victoryOrFailure);

        for (int i = 0; i < hideObjects.Length; i++)
        {
            if (hideObjects[i] != null)
            {
                hideObjects[i].SetActive(false);
            }
        }
        // Both objects are looked up by name; GameObject.Find only returns active objects.
        GameObject.Find("Canvas").transform.Find("UIImage").gameObject.SetActive(true);
        GameObject.Find("BGM").GetComponent<AudioSource>().Stop();

        victoryOrFailureText = transform.Find("VictoryOrFailureText").GetComponent<Text>();

        levelText = transform.Find("LevelText").GetComponent<Text>();

        vod = transform.Find("Victory or defeat").GetComponent<VictoryOrDefeat>();

        returnBtn = transform.Find("ReturnBtn").GetComponent<Button>();
        returnBtn.onClick.AddListener(() =>
       {
           SceneManager.LoadScene("MainScenes");
       });

        matchBtn = transform.Find("MatchBtn").GetComponent<Button>();
        matchBtn.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("MainScenes");
            // LoadScene takes effect after this frame, so the flag is set before the main scene
            // starts.
            isRematch = true;
        });

        returnBtn.gameObject.SetActive(false);
        matchBtn.gameObject.SetActive(false);

        // Zero-duration fades make every element transparent at once, ready to fade in.
        transform.GetComponent<Image>().DOFade(0, 0);
        victoryOrFailureText.DOFade(0, 0);
        levelText.DOFade(0, 0);
        // Index 1 is the second Text found under levelText; index 0 may be levelText itself.
        levelText.GetComponentsInChildren<Text>()[1].DOFade(0, 0);
        vod.GetComponent<Image>().DOFade(0, 0);
        for (int i = 0; i < vod.childs.Length; i++)
        {
            vod.childs[i].GetComponent<Image>().DOFade(0, 0);
        }

        // The level splits into tens and units: level 37 shows "3" and badge style 7.
        levelText.text = (AvatarInfo.level / 10).ToString();
        vod.UpdateStyle(AvatarInfo.level % 10, false);

        if (victoryOrFailure)
        {
            victoryOrFailureText.GetComponent<LanguageText>().Text = "获胜";
        }
        else
        {
            victoryOrFailureText.GetComponent<LanguageText>().Text = "失败";
            // The defeat text is grey: zero hue and saturation at 233/255 brightness.
            victoryOrFailureText.color = Color.HSVToRGB(0, 0, 233f / 255);
        }

        // Each OnComplete starts the next stage, so the stages play one after another.
        transform.GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
        {
            victoryOrFailureText.DOFade(1, .5f).OnComplete(() =>
            {
                levelText.GetComponentsInChildren<Text>()[1].DOFade(1, 1);
                levelText.DOFade(1, 1).OnComplete(() =>
                {
                    for (int i = 0; i < vod.childs.Length; i++)
                    {
                        if (vod.childs[i].activeSelf)
                        {
                            // Only badge parts left active by UpdateStyle fade in; hidden parts
                            // stay transparent.
                            vod.childs[i].GetComponent<Image>().DOFade(1, 1);
                        }
                    }

                    vod.GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                    {
                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            // Restyles with true after the fades, using AvatarInfo.level as it is
                            // now, which billing may have changed.
                            vod.UpdateStyle(AvatarInfo.level % 10, true);
                        }, .3f));

                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            levelText.text = (AvatarInfo.level / 10).ToString();
                        }, .8f));

                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            // The buttons appear 0.3 s after the badge finishes fading, while the
                            // level text refreshes at 0.8 s.
                            returnBtn.gameObject.SetActive(true);
                            matchBtn.gameObject.SetActive(true);
                        }, .3f));
                    });
                });
            });
        });
    }


    public void BillingInformation(int level)
    {
        AvatarInfo.level = level;
    }

    void OnDestroy()
    {
        // Stops "billingInformation" calls to this panel once it is destroyed.
        KBEngine.Event.deregisterOut(this);
    }
}
