/*
 * Jitters a transform around its rest position for as long as the public shake timer is positive,
 * then puts it back.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;

    public float shake;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    /// <summary>
    /// Rest position, captured on enable; every frame offsets from it rather than from the last
    /// jittered position.
    /// </summary>
    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // shake counts down in seconds scaled by decreaseFactor; shake = 0.2 with factor 1
            // lasts about 0.2 s.
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
