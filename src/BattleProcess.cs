/*
 * Runs the intro of each round. Awake hides the players and effects, and in the first round it
 * also shows a loading image and a versus card before the arena appears. Begin shows the round
 * label, brings the players back and, after timed delays, sets GameManage.gameStatus to Update so
 * play can start. The timings are chained through DelayToInvoke coroutines and DOTween callbacks,
 * so changing one delay shifts every step after it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class BattleProcess : MonoBehaviour {

    public GameObject panel;//场景中的背景
    public GameObject[] twos;//回合作战时群星闪耀
    public Transform vs;
    public Material[] materials;//天空盒启用左右切割效果
    public AudioSource backgroundAudio;//背景音乐

	public GameObject uiImage;//loading图
    public Text numberText;//当前对战局数文本
    public Text beginText;//战斗倒计时文本

    //初始化
    void Awake()
    {
		numberText.gameObject.SetActive (false);
        beginText.gameObject.SetActive(false);
        //开始作战的过度内容，包含倒数第X局游戏开始，作战双方头像信息显示
        for (int i = 0, imax = GameManage.players.Count; i < imax; i++)
        {
            // The players stay hidden until Begin's first delay turns them back on.
            GameManage.players[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < twos.Length; i++)
        {
            twos[i].SetActive(false);
        }

        if (GameManage.firstRound)
        {
            uiImage.SetActive(true);
            // Zero-length fades make the card and its texts transparent at once, so they can fade
            // in from nothing.
            vs.GetComponent<Image>().DOFade(0, 0);
            for (int i = 0; i < vs.GetComponentsInChildren<Text>().Length; i++)
            {
                vs.GetComponentsInChildren<Text>()[i].DOFade(0, 0);
            }
            vs.gameObject.SetActive(true);
            vs.GetComponent<Image>().DOFade(1f, 0.5f).OnComplete(() =>
                {
                    // Only the first child text fades in at first; when it finishes, the begin
                    // sound plays and all texts fade in over 1s.
                    vs.GetComponentsInChildren<Text>()[0].DOFade(1f, 0.5f).OnComplete(() =>
                    {
                        SoundEffectManager.instance.Play(SoundEffectManager.instance.beginClip);
                        for (int i = 0; i < vs.GetComponentsInChildren<Text>().Length; i++)
                        {
                            vs.GetComponentsInChildren<Text>()[i].DOFade(1f, 1f);
                        }
                    });
                    
                });
            vs.Find("SelfName").GetComponent<Text>().text = AvatarInfo.name;
            vs.Find("EnemyName").GetComponent<Text>().text = AvatarInfo.enemyInfo["name"].ToString();
            vs.Find("SelfLevel").GetComponent<Text>().text = ((AvatarInfo.level) / 10).ToString();
            vs.Find("EnemyLevel").GetComponent<Text>().text = ((int)AvatarInfo.enemyInfo["level"] / 10).ToString();
            panel.SetActive(false);

            //延时隐藏loadingUI和Vs信息
			StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                {
					uiImage.SetActive(false);
                    vs.gameObject.SetActive(false);
					backgroundAudio.Play ();
			    }, 4.0f));

            //延时设置天空盒和场景信息
			StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                {
                    // materials[1] is shown while the panel fades in over 1s, then it is replaced
                    // by materials[0].
                    panel.transform.Find("taimian").GetComponent<Renderer>().material = materials[1];
                    panel.SetActive(true);
					panel.transform.Find ("taimian").GetComponent<Renderer> ().material.DOFade (1f, 1f).OnComplete 
					(()=> 
					 {
						 panel.transform.Find ("taimian").GetComponent<Renderer> ().material = materials [0];
						}
						);
                    Begin();
				}, 4.0f));
        }
        //其他局就直接开始游戏
        else
        {
            // Later rounds skip the versus card and start at once.
            Begin();
        }        
    }
    //开始
    private void Begin()
    {
		backgroundAudio.Play ();
		numberText.gameObject.SetActive(true);
        string str=string.Empty;
        // The label depends on the sum of both scores: 0 gives round one, 1 gives round two and 2
        // gives round three. Any other sum leaves the label empty.
        if (GameManage.score[0] + GameManage.score[1] == 0)
        {
            str = "第一局";
        }
        else if (GameManage.score[0] + GameManage.score[1] == 1)
        {
            str = "第二局";
        }
        else if (GameManage.score[0] + GameManage.score[1] == 2)
        {
            str = "第三局";
        }
		numberText.GetComponent<LanguageText> ().Text = str;
        numberText.DOFade(1f, 1f).OnComplete(() =>
            {
                // The label fades in over 1s, waits 2s, then fades out over 5s.
                numberText.DOFade(0f, 5.0f).SetDelay(2.0f);
            });

        // Counted from Begin, the effects and players appear at 2s, and at 7s the start text shows
        // and gameStatus becomes Update. In the first round Begin runs 4s after Awake, so play
        // starts at 11s.
        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                for (int j = 0; j < twos.Length; j++)
                {
                    twos[j].SetActive(true);
                }
                for (int i = 0; i < GameManage.players.Count; i++)
                {
                    GameManage.players[i].gameObject.SetActive(true);
                }
                StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                    {
                        beginText.gameObject.SetActive(true);
                        GameManage.gameStatus = GameStatus.Update;
                        // The start text stays for 1s, then fades out over 1s.
                        beginText.DOFade(0f, 1f).SetDelay(1.0f);
                    }, 5.0f));
                
            }, 2.0f));
        
    }
}
