/*
 * Holds match state in static fields so it survives the battle scene reloading between rounds.
 * This includes the spawned fighters, wins per side and the game phase. GameOver settles a round;
 * OnDestroy clears the per-scene list before the next load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManage : MonoBehaviour
{
    public static bool firstRound = false;

    public static List<Transform> players = new List<Transform>();
    /// <summary>
    /// Index 0 counts rounds where GameOver got true, index 1 rounds where it got false.
    /// </summary>
    public static int[] score = new int[2];
    public static GameStatus gameStatus = GameStatus.Start;

    public static GameManage instance;

    public VictoryOrFailurePanel vofp;

    void Awake()
    {
        // MainPage sets firstRound when a match is found, so the score is reset once per match.
        if (firstRound)
        {
            score = new int[2];
        }
        instance = this;
        gameStatus = GameStatus.Start;
    }

    public void GameOver(bool vf)
    {
        // Only the first GameOver of a round counts; later calls, such as the winner also falling,
        // are ignored.
        if (gameStatus != GameStatus.End)
        {
            gameStatus = GameStatus.End;
            score[vf ? 0 : 1]++;
            BattleInfo.instance.InitialValue(vf ? 0 : 1);
            // After 2 s, the first side to reach 2 wins ends the match. For example, [1,0] plus a
            // true result becomes [2,0] and shows the panel. Otherwise the battle scene reloads
            // for the next round.
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                if (score[vf ? 0 : 1] >= 2)
                {
                    for (int i = 0; i < players.Count; i++)
                    {
                        // The fighters are removed before the result panel appears.
                        Destroy(players[i].gameObject);
                    }
                    vofp.victoryOrFailure = vf;
                    vofp.gameObject.SetActive(true);
                }
                else
                {
                    SceneManager.LoadScene("BattleScenes");
                }
            }, 2f));
        }
    }

    public void Restore()
    {
        SceneManager.LoadScene("BattleScenes");
    }

    void OnDestroy()
    {
        gameStatus = GameStatus.Start;
        // A fresh list lets the next scene's Spawn register only its own fighters.
        players = new List<Transform>();
        firstRound = false;
    }
}
