/*
 * End-to-end xUnit facts start the game through the Play base (Host.Start, Login or Battle) and
 * drive it with text commands such as "click", "type", "press", "key" and "wait". They then check
 * scene names, UI texts found by path, static game state such as GameManage.score and AvatarInfo,
 * and the lines written to Engine.Output. Every fact begins with one of those start calls, and
 * Play.cs turns off parallel runs because the facts share that static state. Commands and Until
 * advance frames, so each assertion is tied to a point in game time.
 */
using System;
using System.Linq;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, from the example's start.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Host.Start alone leaves the game in StartScenes. One second of frames is enough for the
    /// guest login to reach MainScenes with the avatar's raw level of 10.
    /// </summary>
    [Fact]
    public void LogInReachesTheMainPageAsAGuest()
    {
        Host.Start();
        Assert.Equal("StartScenes", Engine.Scene);
        Run("wait 1");
        Assert.Equal("MainScenes", Engine.Scene);
        Assert.Equal("游客1", AvatarInfo.name);
        Assert.Equal(10, AvatarInfo.level);
    }

    [Fact]
    public void MainPageFadesInWithNameLevelStarsAndRanking()
    {
        Login();
        // Straight after Login the name text is still partly transparent; two more seconds bring
        // its alpha to 1.
        Assert.True(Text("MainPage/NameText").color.a < 1);
        Run("wait 2");
        Assert.Equal(1, Text("MainPage/NameText").color.a);
        Assert.Equal("游客1", Text("MainPage/NameText").text);
        Assert.Equal("1", Text("MainPage/LevelText").text);
        Assert.Equal("4", Text("MainPage/RankingText").text);
        // The expectations fit the shown level being level / 10 and the lit star units being level
        // % 10. Raw 10 shows "1", and setting 37 and reapplying with InitialValue gives "3" and 7
        // lit units.
        AvatarInfo.level = 37;
        MainPage.instance.InitialValue();
        Assert.Equal("3", Text("MainPage/LevelText").text);
        Assert.Equal(7, Lit(MainPage.instance.vod));
    }

    [Fact]
    public void EscapeTwiceQuitsOnceDoesNot()
    {
        Login();
        // The second press comes one second after the first and does not quit, so a one-second gap
        // is too long for the pair. The third press follows the second with no wait and quits.
        Run("key Escape", "wait 1", "key Escape");
        Assert.False(Engine.Quit);
        Run("key Escape");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void ChangeNameTakesAFreeNameAndRefusesATakenOne()
    {
        Login();
        // A free name replaces the shown name after a short wait for the server's reply.
        Run("click ChangeNameBtn", "type InputField 李四", "click DefineBtn", "wait 0.1");
        Assert.Equal("李四", Text("MainPage/NameText").text);
        // The taken name "木人桩" is refused with the duplicate-name placeholder, and the server
        // avatar keeps "李四".
        Run("type InputField 木人桩", "click DefineBtn", "wait 0.1");
        Assert.Equal("名称重复", Text("InputField/Placeholder").text);
        Assert.Equal("李四", GameServer.instance.avatar.name);
    }

    [Fact]
    public void RankingListsEveryAvatarAndRebuildsOnReopening()
    {
        Login();
        // Closing and reopening the list must rebuild it, so the grid still holds five rows rather
        // than ten.
        Run("click RankingBtn", "wait 0.1", "click CloseRankingBtn", "click RankingBtn", "wait 0.1");
        Transform grid = Host.Find<Transform>("Scroll/Panel/Grid");
        // Each row is read as rank, level and name; the expected rows run from the highest level
        // down.
        string[] rows = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i))
            .Select(r => r.Find("RankingText").GetComponent<Text>().text + " " + r.Find("LevelText").GetComponent<Text>().text + " " + r.Find("NameText").GetComponent<Text>().text).ToArray();
        Assert.Equal(new[] { "1 13 宗师", "2 5 旋风", "3 2 铁拳", "4 1 游客1", "5 1 木人桩" }, rows);
        // The grid's parent is sized to its rows: 5 rows at 91 each gives a height of 455.
        Assert.Equal(5 * 91f, ((RectTransform)grid.parent).sizeDelta.y);
    }

    [Fact]
    public void SettingsSwitchSoundsAndLanguage()
    {
        Login();
        Run("click SetUpBtn", "click MusicBtn", "click SoundEffectBtn");
        // A switched-off channel is stored as 0. The default of 1 passed to GetInt makes the check
        // fail if the key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEffect", 1));
        Assert.Equal("关闭", Text("MusicBtn/Text").text);
        Assert.Equal("off", Host.Find<Image>("SoundEffectBtn").sprite.name);
        // The language button toggles: one click switches labels to English, a second switches
        // them back to Chinese.
        Run("click LanguageBtn");
        Assert.Equal("Ranked Match", Text("RankingGameBtn/Text").text);
        Run("click LanguageBtn");
        Assert.Equal("排位赛", Text("RankingGameBtn/Text").text);
        Run("click CloseSetUpBtn", "click RankingGameBtn");
        // The settings must carry into the battle scene, where both the BGM and the sound-effect
        // sources are muted once it loads.
        Until(() => Engine.Scene == "BattleScenes");
        Run("wait 0.1");
        Assert.True(Host.Find<AudioSource>("BGM").mute);
        Assert.True(Host.Find<AudioSource>("SoundEffectManager").mute);
    }

    [Fact]
    public void RankedGameShowsTheMatchPanelThenLoadsTheBattle()
    {
        Login();
        Run("click RankingGameAttackBtn");
        // The match panel appears at once on the main page. The battle scene loads later, with the
        // opponent "木人桩" put into AvatarInfo.enemyInfo.
        Assert.NotNull(Host.Find<Image>("MainPage/MatchPanel"));
        Until(() => Engine.Scene == "BattleScenes");
        Assert.Equal("BattleScenes", Engine.Scene);
        Assert.Equal("木人桩", AvatarInfo.enemyInfo["name"]);
    }

    [Fact]
    public void BattleIntroShowsVsThenSceneThenFightersThenFight()
    {
        // The intro is checked along a timeline from the frame the battle scene is built. The VS
        // names and levels show at once and the begin sound plays by 1.5 s. By 4.5 s the stage and
        // the "第一局" label replace the VS panel, with the fighters still hidden. Both fighters show
        // by 6.5 s without fighting, and GameStatus.Update with "开始" comes by 11.5 s.
        Battle();
        Assert.Equal("游客1 木人桩 1 1", string.Join(" ", new[] { "SelfName", "EnemyName", "SelfLevel", "EnemyLevel" }.Select(n => Text("VS/" + n).text)));
        Run("wait 1.5");
        Assert.Contains("sound: begin", Engine.Output);
        Run("wait 3");
        Assert.Null(Host.Find<Image>("Canvas/VS"));
        Assert.NotNull(Host.Find<BoxCollider>("Background/taimian"));
        Assert.Equal("第一局", Text("NumberText").text);
        Assert.False(Player.gameObject.activeSelf);
        Run("wait 2");
        Assert.True(Player.gameObject.activeSelf && Enemy.gameObject.activeSelf);
        Assert.NotEqual(GameStatus.Update, GameManage.gameStatus);
        Run("wait 5");
        Assert.Equal(GameStatus.Update, GameManage.gameStatus);
        Assert.Equal("开始", Text("BeginText").text);
    }

    [Fact]
    public void BattleHudShowsBothSidesAndSetsTheComputersDifficulty()
    {
        Battle();
        Run("wait 0.1");
        Assert.Equal("游客1 1 0 木人桩 1 0", string.Join(" ", new[] { "SelfName", "SelfLevel", "SelfScore", "EnemyName", "EnemyLevel", "EnemyScore" }.Select(n => Text("BattleInfo/" + n).text)));
        // Against a shown level of "1", the computer gets AITree1 with AttackMaxValue 3 and
        // IdleMaxValue 1.5. RuleTests expects the same values from DifficultyLevel(1).
        BehaviorTree tree = Enemy.GetComponent<BehaviorTree>();
        Assert.Equal("AITree1", tree.ExternalBehavior.name);
        Assert.Equal(3f, tree.Variable("AttackMaxValue"));
        Assert.Equal(1.5f, tree.Variable("IdleMaxValue"));
    }

    [Fact]
    public void AttackChargesWhileHeldAndDodgeReturnsToIdle()
    {
        Battle();
        // Fight stops the computer's behaviour tree, so only the player's inputs change the
        // statuses below.
        Fight();
        // Holding attack sets the Attack status, swaps the button sprite and plays the attack
        // sound; releasing returns the player to Idle at once.
        Run("press Attack", "wait 0.1");
        Assert.Equal(CharacterStatus.Attack, Player.characterStatus);
        Assert.Equal("attack pressed", Host.Find<Image>("PushBtn/Attack").sprite.name);
        Assert.Contains("sound: Player attack", Engine.Output);
        Run("release Attack");
        Assert.Equal(CharacterStatus.Idle, Player.characterStatus);
        // A dodge outlasts 0.1 s but is over within 0.7 s in all, after which the player is Idle
        // again.
        Run("click Nihility", "wait 0.1");
        Assert.Equal(CharacterStatus.Nihility, Player.characterStatus);
        Assert.Contains("sound: Player dodge", Engine.Output);
        Run("wait 0.6");
        Assert.Equal(CharacterStatus.Idle, Player.characterStatus);
    }

    [Fact]
    public void ChargesPushShakeTheCameraAndAFallLosesTheRound()
    {
        Battle();
        Fight();
        // Forcing the enemy into Attack makes both sides charge, and the camera is expected to
        // shake while they push. Once the player lets go, the enemy pushes them off and score[1],
        // the enemy's side, gets the point.
        Enemy.characterStatus = CharacterStatus.Attack;
        Run("press Attack", "wait 0.5");
        Assert.True(Camera.main.GetComponent<CameraShake>().shake > 0);
        Run("release Attack");
        Until(() => GameManage.score[1] == 1);
        Assert.Equal(new[] { 0, 1 }, GameManage.score);
        // A fallen fighter ends below a y of 0.5.
        Assert.True(Player.transform.position.y < 0.5f);
        Assert.Contains("sound: Player death", Engine.Output);
    }

    [Fact]
    public void TwoWonRoundsEndTheMatchWithTheResultsPanel()
    {
        Battle();
        // WinRound waits 2.1 s after the point. One won round keeps the battle going without the
        // results panel, and the second ends the match.
        WinRound();
        Assert.Equal("BattleScenes", Engine.Scene);
        Assert.Equal("1", Text("BattleInfo/SelfScore").text);
        Assert.Null(Host.Find<VictoryOrFailurePanel>("VictoryOrFailurePanel"));
        WinRound();
        Assert.Equal(new[] { 2, 0 }, GameManage.score);
        Assert.NotNull(Host.Find<VictoryOrFailurePanel>("VictoryOrFailurePanel"));
    }

    [Fact]
    public void ResultsSendTheResultShowTheNewLevelAndReturnOrRematch()
    {
        Battle();
        WinRound();
        WinRound();
        // Two wins raise the server avatar's level from 10 to 11. The result text fades in, and
        // after 5 s the panel shows level "1" with 1 lit unit, as 11 gives under the
        // tens-and-units reading above.
        Assert.Equal(11, GameServer.instance.avatar.level);
        Assert.Equal("获胜", Text("VictoryOrFailureText").text);
        Assert.True(Text("VictoryOrFailureText").color.a < 1);
        Run("wait 5");
        Assert.Equal("1", Text("VictoryOrFailurePanel/LevelText").text);
        Assert.Equal(1, Lit(Host.Find<VictoryOrDefeat>("VictoryOrFailurePanel/Victory or defeat")));
        Run("click ReturnBtn", "wait 0.1");
        Assert.Equal("MainScenes", Engine.Scene);
        Assert.Equal(1, Lit(MainPage.instance.vod));

        // The rematch loses two rounds by calling GameOver(false) directly, waiting 2.1 s between
        // them as WinRound does. After 7 s the panel shows "失败" in a grey of HSV value 233/255,
        // and the level is back from 11 to 10.
        Run("click RankingGameBtn");
        Until(() => Engine.Scene == "BattleScenes");
        GameManage.instance.GameOver(false);
        Run("wait 2.1");
        GameManage.instance.GameOver(false);
        Run("wait 7");
        Assert.Equal("失败", Text("VictoryOrFailureText").text);
        Assert.Equal(Color.HSVToRGB(0, 0, 233f / 255), Text("VictoryOrFailureText").color);
        Assert.Equal(10, AvatarInfo.level);
        // The match button returns to MainScenes and opens the match panel there.
        Run("click MatchBtn", "wait 0.1");
        Assert.Equal("MainScenes", Engine.Scene);
        Assert.NotNull(Host.Find<Image>("MainPage/MatchPanel"));
    }

    [Fact]
    public void ComputerChargesAndPushesAnIdlePlayerOff()
    {
        Battle();
        // With the computer's tree left running and the player idle, the wait is allowed up to 60
        // s, which is 1800 frames at the 30 per second that Until counts.
        Until(() => GameManage.score[1] == 1, 60);
        Assert.Equal(new[] { 0, 1 }, GameManage.score);
        Assert.True(Player.transform.position.y < 0.5f);
    }

    [Fact]
    public void ButtonsPlayTheirClipUnlessSoundIsOff()
    {
        Login();
        Run("click RankingBtn");
        // Only the last output line is checked, so the click sound must be the latest thing
        // written.
        Assert.Equal("sound: button", Engine.Output.Last());
        // Sound effects are switched off before the battle. Output is cleared once the battle
        // loads, so any button sound found afterwards would come from the dodge click.
        Run("click CloseRankingBtn", "click SetUpBtn", "click SoundEffectBtn", "click CloseSetUpBtn", "click RankingGameBtn");
        Until(() => Engine.Scene == "BattleScenes");
        Run("wait 0.1");
        Engine.Output.Clear();
        Run("click Nihility");
        Assert.DoesNotContain("sound: button", Engine.Output);
    }

    [Fact]
    public void DisconnectShowsOneReconnectPanelWhoseButtonLogsInAgain()
    {
        Login();
        Run("disconnect", "wait 1");
        // Exactly one reconnect button must exist after the disconnect.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == "ReconnectBtn");
        Run("click ReconnectBtn");
        Assert.Equal("StartScenes", Engine.Scene);
        // After logging in again the ranking shows five rows. A second disconnect still yields a
        // single reconnect button, so nothing is left over from the first.
        Run("wait 1", "click RankingBtn", "wait 0.1");
        Assert.Equal("MainScenes", Engine.Scene);
        Assert.Equal("游客1", AvatarInfo.name);
        Assert.Equal(5, Host.Find<Transform>("Scroll/Panel/Grid").childCount);
        Run("disconnect", "wait 1");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == "ReconnectBtn");
    }

    [Fact]
    public void OtherServerVersionsShowTheUpdatePanel()
    {
        try
        {
            // A differing SERVER_VERSION shows the update button, but clicking it opens nothing. A
            // differing SERVER_SCRIPT_VERSION instead makes the button open an .apk download whose
            // name carries that version.
            Environment.SetEnvironmentVariable("SERVER_VERSION", "9.9.9");
            Login();
            Assert.NotNull(Host.Find<Button>("UpdateVersion"));
            Run("click UpdateVersion");
            Assert.DoesNotContain(Engine.Output, line => line.StartsWith("open:"));
            Environment.SetEnvironmentVariable("SERVER_VERSION", null);
            Environment.SetEnvironmentVariable("SERVER_SCRIPT_VERSION", "0.2.0");
            Login();
            Run("click UpdateVersion");
            Assert.Contains("open: http://downloads.example/gongdao/%E6%94%BB%E9%81%93_0.2.0.apk", Engine.Output);
        }
        finally
        {
            // Both variables are cleared even when an assertion fails, so later facts, which run
            // one after another, start without them.
            Environment.SetEnvironmentVariable("SERVER_VERSION", null);
            Environment.SetEnvironmentVariable("SERVER_SCRIPT_VERSION", null);
        }
    }

    [Fact]
    public void EntityMovesPlaceItsGameEntity()
    {
        Login();
        // The GameEntity sits on a fresh object set as the entity's renderObj; the fired events
        // reach it through that reference.
        GameObject shown = new GameObject("entity", typeof(GameEntity));
        Entity entity = new Entity { renderObj = shown, position = new Vector3(1, 2, 3), direction = new Vector3(10, 20, 30) };
        KBEngine.Event.fireOut("set_position", entity);
        KBEngine.Event.fireOut("set_direction", entity);
        Run("wait 0.1");
        Assert.Equal("(1.00, 2.00, 3.00)", shown.transform.position.ToString());
        // Direction (10, 20, 30) is expected to come out as Euler angles (20, 30, 10), the
        // direction's y, z and x in that order.
        Assert.Equal("(20.00, 30.00, 10.00)", shown.transform.eulerAngles.ToString());
    }

    [Fact]
    public void PurchaseReachesTheAvatarOnTheServer()
    {
        Login();
        // The string passed to OnPurchaseComplete arrives unchanged on the server avatar as its
        // power.
        Host.Find<StoreManage>("StoreManage").OnPurchaseComplete("5000");
        Assert.Equal("5000", GameServer.instance.avatar.power);
    }

    [Fact]
    public void SmallParts()
    {
        Battle();
        Run("wait 1");
        Transform loading = Host.Find<UIAnimation>("UIImage").transform;
        float angle = loading.eulerAngles.z;
        Run("wait 0.5");
        // The loading image's z angle should fall by about 90 degrees in 0.5 s. Adding 360 before
        // % 360 keeps the difference positive across the wrap: 30 then 300 gives (30 − 300 + 360)
        // % 360 = 90. The check uses a precision of 1 decimal place.
        Assert.Equal(90, (angle - loading.eulerAngles.z + 360) % 360, 1);

        CameraShake shake = Camera.main.GetComponent<CameraShake>();
        Vector3 rest = shake.transform.localPosition;
        // A shake of 0.2 moves the camera off its rest position, then runs out within 0.3 s and
        // puts the camera back exactly.
        shake.shake = 0.2f;
        Run("wait 0.1");
        Assert.NotEqual(rest.ToString(), shake.transform.localPosition.ToString());
        Run("wait 0.2");
        Assert.Equal(0, shake.shake);
        Assert.Equal(rest.ToString(), shake.transform.localPosition.ToString());

        PowerSlider power = Host.Find<PowerSlider>("SelfPower");
        // Initialize shows 2500 out of 10000. A later write of 9000 to the slider is expected to
        // be undone, leaving 2500.
        power.Initialize(2500);
        Assert.Equal("2500/10000", power.transform.Find("PowerText").GetComponent<Text>().text);
        power.GetComponent<Slider>().value = 9000;
        Assert.Equal(2500, power.GetComponent<Slider>().value);

        // A fresh PlayerControl, next to an object named gongdao_hong at z 5, is expected to move
        // toward positive z on Attack. Nihility should leave its animator in the "dodge" state
        // registered for that trigger.
        new GameObject("gongdao_hong").transform.position = new Vector3(0, 0, 5);
        PlayerControl control = new GameObject("fighter", typeof(Animator), typeof(PlayerControl)).GetComponent<PlayerControl>();
        control.GetComponent<Animator>().AddTrigger("Nihility", "dodge", 0.5f);
        Run("wait 0.1");
        control.Idle();
        control.Attack();
        Assert.True(control.transform.position.z > 0);
        control.Nihility();
        Assert.True(control.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("dodge"));

        LanguageTable table = Resources.Load<LanguageTable>("Language");
        // The table's second language column holds English, so the key "第一局" maps to "Round 1".
        Assert.Equal("Round 1", table.languageDic["第一局"].languages[1]);

        // The form with two bools sets Inverse, the LoadType form hides in the inspector without
        // inverting, and the one-argument form does not hide.
        Assert.True(new ConditionalHideAttribute("a", true, true).Inverse);
        ConditionalHideAttribute local = new ConditionalHideAttribute("a", true, LoadType.Local);
        Assert.True(local.HideInInspector && !local.Inverse && local.loadType == LoadType.Local);
        Assert.False(new ConditionalHideAttribute("a").HideInInspector);

        // IsSameOrSubclassOf is expected to accept MonoBehaviour and reject Graphic for a
        // PowerSlider, whose object has no Text.
        Assert.True(power.GetComponent<Text>() == null && power.IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(power.IsSameOrSubclassOf<Graphic>());
    }
}
