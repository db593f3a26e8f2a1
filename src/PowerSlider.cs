/*
 * Read-only slider that shows a fixed power value, also written as "power/10000" in an optional
 * PowerText child.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 属性滑动块
/// </summary>
public class PowerSlider : MonoBehaviour {
    private int power;

    public void Initialize(int power)
    {
        this.power = power;
        GetComponent<Slider>().value = power;

        if (transform.Find("PowerText") != null)
        {
            transform.Find("PowerText").GetComponent<Text>().text = power + "/10000";
        }
    }

    public void OnValueChanged()
    {
        // Snaps any change back to the stored value, so dragging cannot move the slider.
        GetComponent<Slider>().value = power;
    }
	
}
