/*
 * Spins a UI element while isRotation is set. rotationExtent is in degrees per second, so (0,0,90)
 * gives a quarter turn each second.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
    /// <summary>
    /// 是否旋转
    /// </summary>
    public bool isRotation;

    /// <summary>
    /// 旋转范围
    /// </summary>
    [ConditionalHide("isRotation", true, false)]
    public Vector3 rotationExtent;

    void Update()
    {
        if (isRotation)
        {
            transform.eulerAngles += rotationExtent * Time.deltaTime;
        }
    }
}
