/*
 * Fills the battle HUD's names, levels and scores from AvatarInfo and GameManage.score. It also
 * sets each non-player character's AI difficulty from the enemy level, and InitialValue refreshes
 * one score with a fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BattleInfo : MonoBehaviour {
	public static BattleInfo instance;

	public Text selfName,selfLevel,selfScore;
	public PowerSlider selfPowerSlider;

	public Text enemyName,enemyLevel,enemyScore;
	public PowerSlider enemyPowerSlider;
	// Use this for initialization
	void Start () {
		instance = this;

		selfName.text = AvatarInfo.name;
		selfLevel.text = (AvatarInfo.level/10).ToString();
		selfScore.text = GameManage.score [0].ToString();

		enemyName.text = AvatarInfo.enemyInfo ["name"].ToString ();
		enemyLevel.text = ((int)AvatarInfo.enemyInfo ["level"] / 10).ToString();
		enemyScore.text = GameManage.score [1].ToString();
		for (int i = 0, imax = GameManage.players.Count; i < imax; i++)
		    {
            if (!GameManage.players[i].GetComponent<CharacterControl>().isPlayer)
            {
                // Uses the same level divided by 10 that enemyLevel shows, so an enemy level of 25
                // gives difficulty 2.
                GameManage.players[i].GetComponent<AIControl>().DifficultyLevel((int)AvatarInfo.enemyInfo["level"]/10);
            }
		    }
	}

	/// <summary>
	/// An index of 0 updates the player's score and any other value updates the enemy's. The text
	/// fades out over 0.5s, takes the current score, then fades back in over 0.5s.
	/// </summary>
	public  void InitialValue(int i)
    {
		if (i==0)
        {
			selfScore.DOFade(0f, 0.5f).OnComplete(() =>
				{
			        selfScore.text = GameManage.score[0].ToString();
					selfScore.DOFade(1f, 0.5f);
				});   
        }
		else
        {
			enemyScore.DOFade(0f, 0.5f).OnComplete(() =>
				{
					enemyScore.text = GameManage.score[1].ToString();
					enemyScore.DOFade(1f, 0.5f);
				}); 
        }
		
    }
}
