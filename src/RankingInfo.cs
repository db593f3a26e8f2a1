/*
 * Fills one ranking row with rank, level, name and progress marks. Its child references are looked
 * up by name on each InitialValue call.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingInfo : MonoBehaviour
{
    #region References
    Text rankingText;
    Text levelText;
    Text nameText;
    VictoryOrDefeat vod;
    #endregion References

    public Sprite[] rankingBackgrounds;
    void Start()
    {

    }

    public void InitialValue(int ranking, int level, string name)
    {
        Initial();
        // Ranks 1 to 3 each have their own background and rank 4 and beyond share the fourth; rank
        // 2 picks rankingBackgrounds[1].
        transform.GetComponent<Image>().sprite = ranking < 4 ? rankingBackgrounds[ranking - 1] : rankingBackgrounds[3];
        rankingText.text = ranking.ToString();
        levelText.text = (level / 10).ToString();
        nameText.text = name;
        vod.UpdateStyle(level % 10);
    }

    void Initial()
    {
        rankingText = transform.Find("RankingText").GetComponent<Text>();
        levelText = transform.Find("LevelText").GetComponent<Text>();
        nameText = transform.Find("NameText").GetComponent<Text>();
        vod = transform.Find("Victory or defeat").GetComponent<VictoryOrDefeat>();
    }
}
