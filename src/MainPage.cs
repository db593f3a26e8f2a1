/*
 * Main menu controller and singleton. It shows the player's name, level and progress marks from
 * AvatarInfo, requests matchmaking and the player's own ranking through inbound events, and loads
 * the battle scene when an opponent is reported. On load it fades every child Text and Image from
 * transparent to opaque over two seconds. A rematch flag makes it rejoin matchmaking straight
 * away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG;
using DG.Tweening;

public class MainPage : MonoBehaviour
{
    public static MainPage instance;

    public Text nameText;// 昵称
    public Button rankingGameBtn; // 开始游戏
    public Text levelText; // 等级
    public VictoryOrDefeat vod; // 胜负信息
    public Button rankingGame_Attack_Btn;
    public Text rankingText; // 排名信息
    public GameObject matchPanel;

    void Awake()
    {
        instance = this;
        DoShowAnim();
    }

    void Start()
    {
        KBEngine.Event.registerOut("onEnterRoom", this, "OnEnterRoom");
        KBEngine.Event.registerOut("enterBattleScene", this, "EnterBattleScene");
        KBEngine.Event.registerOut("onSelfRanking", this, "OnSelfRanking");

        rankingGameBtn.onClick.AddListener(EnterRoom);
        rankingGame_Attack_Btn.onClick.AddListener(EnterRoom);

        
        InitialValue();
        // The flag is cleared before re-entering, so coming back to this scene later does not
        // rejoin again.
        if (VictoryOrFailurePanel.isRematch)
        {
            VictoryOrFailurePanel.isRematch = false;
            EnterRoom();
        }

        KBEngine.Event.fireIn("reqSelfRanking");
    }

    public void InitialValue()
    {
        nameText.text = AvatarInfo.name;
        // The level value holds two numbers: level 23 shows 2 and lights 3 progress marks.
        levelText.text = (AvatarInfo.level / 10).ToString();
        vod.UpdateStyle(AvatarInfo.level % 10);
    }

    void EnterRoom()
    {
        KBEngine.Event.fireIn("reqEnterRoom");
    }

    void LeaveRoom()
    {
        KBEngine.Event.fireIn("reqLeaveRoom");
        matchPanel.SetActive(false);
    }

    public void OnEnterRoom()
    {
        matchPanel.SetActive(true);
    }

    public void EnterBattleScene(object enemyInfo)
    {
        matchPanel.SetActive(true);
        // Passes DelayToInvokeDo the step that stores the opponent and loads BattleScenes,
        // together with a random whole number from 1 to 4, since the int overload of Random.Range
        // excludes its upper bound.
        StartCoroutine(DelayToInvoke.DelayToInvokeDo(delegate ()
        {
            AvatarInfo.enemyInfo = (Dictionary<string, object>)enemyInfo;
            GameManage.firstRound = true;
            SceneManager.LoadScene("BattleScenes");
        }, Random.Range(1, 5)));
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    float timer;
    void Update()
    {
        timer += Time.deltaTime;
        // The timer counts the time since the last Escape press. A second press within 0.3 seconds
        // quits, and every press resets the timer.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (timer <= 0.3f)
            {
                Application.Quit();
            }
            timer = 0f;
        }
    }

    void DoShowAnim()
    {
        for (int i = 0; i < transform.GetComponentsInChildren<Text>().Length; i++)
        {
            // Alpha is set to zero on every element first, then DOFade tweens each one back to 1
            // over 2 seconds.
            Color textColor = transform.GetComponentsInChildren<Text>()[i].color;
            transform.GetComponentsInChildren<Text>()[i].color = new Color(textColor.r, textColor.g, textColor.b, 0);
        }
        for (int i = 0; i < transform.GetComponentsInChildren<Image>().Length; i++)
        {
            Color textColor = transform.GetComponentsInChildren<Image>()[i].color;
            transform.GetComponentsInChildren<Image>()[i].color = new Color(textColor.r, textColor.g, textColor.b, 0);
        }

        for (int i = 0; i < transform.GetComponentsInChildren<Text>().Length; i++)
        {
            transform.GetComponentsInChildren<Text>()[i].DOFade(1, 2);
        }
        for (int i = 0; i < transform.GetComponentsInChildren<Image>().Length; i++)
        {
            transform.GetComponentsInChildren<Image>()[i].DOFade(1, 2);
        }
    }

    public void OnSelfRanking(int r)
    {
        rankingText.text = r.ToString();
    }
}
