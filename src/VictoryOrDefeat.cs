/*
 * Shows the first number of child marks and hides the rest. With isAnim, the shown marks fade in
 * and the hidden ones fade out over half a second; a number of 3 with five children shows the
 * first three.
 */
using DG;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VictoryOrDefeat : MonoBehaviour
{
    public GameObject[] childs;

    public void UpdateStyle(int number, bool isAnim = false)
    {
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].SetActive(i < number);

            if (isAnim)
            {
                if (i < number)
                {
                    childs[i].GetComponent<Image>().DOFade(1, 0.5f);
                }
                else
                {
                    childs[i].GetComponent<Image>().DOFade(0, 0.5f);
                }
            }
        }
    }
}
