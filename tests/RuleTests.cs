/*
 * Edge cases that the main flows rest on are checked here. They cover name validation messages,
 * login and relogin failures, the computer's difficulty by level, the round label, language codes
 * out of range, font sizes from the language table, one score per round, uninterruptible dodges,
 * ranking row backgrounds and the star fade. Each fact starts through the Play helpers, then
 * asserts on texts found by path, static game state and Engine.Output.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void ChangeNameRefusesEmptyGuestLongAndSameNamesAndShowsUnknownErrors()
    {
        Login();
        Run("click ChangeNameBtn");
        // Each pair is an input and the placeholder message expected for it. "游客1", the current
        // name, gets the guest-prefix message rather than the same-name one, so the prefix rule is
        // checked first; sixteen characters count as too long.
        string[][] cases =
        {
            new[] { "", "名称不可为空" }, new[] { "游客9", "名称不可以'游客'开头" },
            new[] { "一二三四五六七八九十一二三四五六", "名称过长" }, new[] { "游客1", "名称不可以'游客'开头" },
        };
        foreach (string[] c in cases)
        {
            Run("type InputField " + c[0], "click DefineBtn", "wait 0.1");
            Assert.Equal(c[1], Text("InputField/Placeholder").text);
            // After every refusal the input field is emptied.
            Assert.Equal("", Host.Find<InputField>("InputField").text);
        }
        // The first submit of 张三 succeeds; submitting it again gives the same-as-current-name
        // message.
        Run("type InputField 张三", "click DefineBtn", "wait 0.1", "type InputField 张三", "click DefineBtn", "wait 0.1");
        Assert.Equal("与当前名称相同", Text("InputField/Placeholder").text);
        // Result code 2 gets the unknown-error message, and the server name stays 张三.
        Host.Find<ChangeName>("ChangeNamePanel").OnChangeName(2);
        Assert.Equal("未知异常", Text("InputField/Placeholder").text);
        Assert.Equal("张三", GameServer.instance.avatar.name);
    }

    [Fact]
    public void LoginFailureIsLoggedAndReloginSuccessOrFailureIsHandled()
    {
        Host.Start();
        // A login failure code of 7 is logged as "server error 7".
        KBEngine.Event.fireOut("onLoginFailed", (ushort)7);
        Run("wait 1");
        Assert.Contains("error: server error 7", Engine.Output);

        Run("disconnect", "wait 0.1");
        Engine.Output.Clear();
        KBEngine.Event.fireOut("onReloginBaseappFailed", (ushort)3);
        Run("wait 1");
        // A failed relogin logs its error and then loads StartScenes and MainScenes, as the first
        // three output lines in that order.
        Assert.Equal(new[] { "error: relogin is failed(重连网关失败), err=server error 3", "scene: StartScenes", "scene: MainScenes" }, Engine.Output.Take(3));

        Run("disconnect", "wait 0.1");
        Assert.NotNull(Host.Find<Button>("ReconnectBtn"));
        // A successful relogin logs, removes the reconnect button and keeps MainScenes.
        KBEngine.Event.fireOut("onReloginBaseappSuccessfully");
        Run("wait 0.1");
        Assert.Contains("log: 重连成功", Engine.Output);
        Assert.Null(Host.Find<Button>("ReconnectBtn"));
        Assert.Equal("MainScenes", Engine.Scene);
    }

    [Fact]
    public void ComputerValuesAndTreesFollowItsLevel()
    {
        Battle();
        AIControl ai = Enemy.GetComponent<AIControl>();
        BehaviorTree tree = Enemy.GetComponent<BehaviorTree>();
        // Each row is a level followed by the expected AttackMaxValue and IdleMaxValue. Levels 4,
        // 5, 10 and 1 give 0.8/0.3, 0.7/0, 0.15/0 and 3/1.5, and StartWhenEnabled stays off.
        foreach (float[] c in new[] { new[] { 4, 0.8f, 0.3f }, new[] { 5, 0.7f, 0 }, new[] { 10, 0.15f, 0 }, new[] { 1, 3, 1.5f } })
        {
            ai.DifficultyLevel((int)c[0]);
            Assert.Equal(c[1], tree.Variable("AttackMaxValue"));
            Assert.Equal(c[2], tree.Variable("IdleMaxValue"));
            Assert.False(tree.StartWhenEnabled);
        }
        // Level 11 selects AITree2 and level 13 selects AITree3.
        ai.DifficultyLevel(11);
        Assert.Equal("AITree2", tree.ExternalBehavior.name);
        ai.DifficultyLevel(13);
        Assert.Equal("AITree3", tree.ExternalBehavior.name);
        // Level 0 is expected to leave the last tree, AITree3, in place.
        ai.DifficultyLevel(0);
        Assert.Equal("AITree3", tree.ExternalBehavior.name);
    }

    [Fact]
    public void RoundLabelFollowsTheScore()
    {
        Battle();
        // After a win the label reads "第二局", and after a loss at 1–1 it reads "第三局".
        GameManage.instance.GameOver(true);
        Run("wait 2.1");
        Assert.Equal("第二局", Text("NumberText").text);
        GameManage.instance.GameOver(false);
        Run("wait 2.1");
        Assert.Equal("第三局", Text("NumberText").text);
        // With the score set to 2–1, Restore leaves the label empty.
        GameManage.score = new[] { 2, 1 };
        GameManage.instance.Restore();
        Run("wait 0.1");
        Assert.Equal("", Text("NumberText").text);
    }

    [Fact]
    public void LanguageCodePastTheTableWrapsToTheFirst()
    {
        Login();
        // Language code 5 is past the table's columns. A lookup then returns the key itself and
        // stores 0; the GetInt default of 9 proves the key was written.
        PlayerPrefs.SetInt("Language", 5);
        Assert.Equal("第一局", LanguageManage.instance.LanguageValue("第一局"));
        Assert.Equal(0, PlayerPrefs.GetInt("Language", 9));
        // An unknown key is returned unchanged.
        Assert.Equal("no such key", LanguageManage.instance.LanguageValue("no such key"));
        PlayerPrefs.SetInt("Language", 5);
        LanguageManage.instance.LanguageChange();
        Assert.Equal(0, PlayerPrefs.GetInt("Language", 9));
        Assert.Equal("排位赛", Text("RankingGameBtn/Text").text);
    }

    [Fact]
    public void TextSizeEntriesSetTheFontSizeOnlyWhereAsked()
    {
        Battle();
        Text begin = Host.Find<BattleProcess>("BattleProcess").beginText;
        Assert.Equal("开始", begin.text);
        // The begin text takes 60 from its table entry.
        Assert.Equal(60, begin.fontSize);
        LanguageText language = begin.GetComponent<LanguageText>();
        // With fontSizeBool off, setting the text leaves the size at 14, the Text default in the
        // stubs.
        language.fontSizeBool = false;
        language.Text = "开始";
        Assert.Equal(14, begin.fontSize);
    }

    [Fact]
    public void OnlyTheFirstFallOfARoundScores()
    {
        Battle();
        // The second fall in the same round is ignored, so the score stays 1–0.
        GameManage.instance.GameOver(true);
        GameManage.instance.GameOver(false);
        Assert.Equal(new[] { 1, 0 }, GameManage.score);
    }

    [Fact]
    public void ADodgeCannotBeInterrupted()
    {
        Battle();
        Fight();
        // An Attack request during a dodge leaves the status at Nihility.
        Player.ChangeStatus(CharacterStatus.Nihility);
        Player.ChangeStatus(CharacterStatus.Attack);
        Assert.Equal(CharacterStatus.Nihility, Player.characterStatus);
    }

    [Fact]
    public void RankingRowsTakeTheirBackgroundByRank()
    {
        Login();
        Run("click RankingBtn", "wait 0.1");
        Transform grid = Host.Find<Transform>("Scroll/Panel/Grid");
        string[] backgrounds = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<Image>().sprite.name).ToArray();
        // The top three rows get rank1 to rank3, and every later row shares "rank".
        Assert.Equal(new[] { "rank1", "rank2", "rank3", "rank", "rank" }, backgrounds);
    }

    [Fact]
    public void StarsShowTheUnitsWithOrWithoutAFade()
    {
        Login();
        Run("wait 2");
        VictoryOrDefeat vod = MainPage.instance.vod;
        // UpdateStyle(3) lights three units at once at full alpha.
        vod.UpdateStyle(3);
        Assert.Equal(3, Lit(vod));
        Assert.Equal(1, vod.childs[2].GetComponent<Image>().color.a);
        // With the fade, after 0.6 s the second unit is opaque and the third is unlit at alpha 0.
        vod.UpdateStyle(2, true);
        Run("wait 0.6");
        Assert.Equal(2, Lit(vod));
        Assert.Equal(1, vod.childs[1].GetComponent<Image>().color.a);
        Assert.Equal(0, vod.childs[2].GetComponent<Image>().color.a);
    }
}
