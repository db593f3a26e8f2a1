/*
 * Creates the two fighters on entering the scene: objects[0] at child "Point1" and objects[1] at
 * "Point2", with each point's rotation. It registers them in GameManage.players in that order,
 * which other scripts use to find each fighter's opponent.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public GameObject[] objects;

    // Use this for initialization
    void Awake()
    {
        Transform tran = transform.Find("Point1");
        GameObject obj = Instantiate(objects[0], tran.position, tran.rotation);
        GameManage.players.Add(obj.transform);

        tran = transform.Find("Point2");
        obj = Instantiate(objects[1], tran.position, tran.rotation);
        GameManage.players.Add(obj.transform);
    }
}
