using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and drives it with the example's commands.</summary>
public abstract class Play
{
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    /// <summary>Frames until the condition holds, for at most the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 20)
    {
        for (int i = 0; i < seconds * 30 && !condition(); i++) Engine.Frame();
    }

    protected static void Login()
    {
        Host.Start();
        Run("wait 1");
    }

    /// <summary>Logs in and enters a ranked game; returns in the frame BattleScenes is built.</summary>
    protected static void Battle()
    {
        Login();
        Run("click RankingGameBtn");
        Until(() => Engine.Scene == "BattleScenes");
    }

    protected static CharacterControl Player { get { return GameManage.players[0].GetComponent<CharacterControl>(); } }
    protected static CharacterControl Enemy { get { return GameManage.players[1].GetComponent<CharacterControl>(); } }

    /// <summary>Until the fight starts, with the computer's tree stopped.</summary>
    protected static void Fight()
    {
        Enemy.GetComponent<BehaviorTree>().enabled = false;
        Until(() => GameManage.gameStatus == GameStatus.Update);
    }

    /// <summary>The player holds attack until the computer falls, then the round ends.</summary>
    protected static void WinRound()
    {
        Fight();
        int won = GameManage.score[0];
        Run("press Attack");
        Until(() => GameManage.score[0] > won);
        Run("release Attack", "wait 2.1");
    }

    protected static Text Text(string path) { return Host.Find<Text>(path); }
    protected static int Lit(VictoryOrDefeat vod) { return vod.childs.Count(c => c.activeSelf); }
}
