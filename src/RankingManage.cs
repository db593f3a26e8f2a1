/*
 * Rebuilds the ranking list each time the panel is enabled. It clears the existing rows, requests
 * ranking data, and adds one row per entry when the onRankingInfo reply arrives, growing the
 * scroll content height to fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingManage : MonoBehaviour
{
    #region References
    Transform grid;
    RectTransform panel;

    public GameObject rankingInfoPrefab;
    #endregion References

    void Awake()
    {
        KBEngine.Event.registerOut("onRankingInfo", this, "OnRankingInfo");

        panel = transform.Find("Scroll").Find("Panel").GetComponent<RectTransform>();
        grid = panel.Find("Grid");
    }

    void OnEnable()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop, and each removed row takes back the 91 units added for it.
        for (int i = 0; i < grid.childCount; i++)
        {
            Destroy(grid.GetChild(i).gameObject);
            panel.sizeDelta -= new Vector2(0, 91f);
        }

        KBEngine.Event.fireIn("reqRankingInfo");
    }

    public void OnRankingInfo(List<object> infoList)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            AddRankingInfo(infoList[i]);
        }
    }

    void AddRankingInfo(object info)
    {
        Dictionary<string, object> infoDic = (Dictionary<string, object>)info;
        GameObject go = Instantiate(rankingInfoPrefab);
        go.transform.parent = grid;
        go.transform.localScale = Vector3.one;
        go.GetComponent<RankingInfo>().InitialValue((int)infoDic["ranking"], (int)infoDic["level"], infoDic["name"].ToString());
        // Each row adds 91 units, so ten entries grow the panel by 910.
        panel.sizeDelta += new Vector2(0, 91f);
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
