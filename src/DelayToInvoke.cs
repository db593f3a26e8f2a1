/*
 * Coroutine helper that waits delaySeconds of scaled game time and then invokes action. It only
 * runs when passed to StartCoroutine on an active MonoBehaviour.
 */
using System;
using System.Collections;
using UnityEngine;

    /// <summary>
    /// 等待函数
    /// </summary>
    public class DelayToInvoke : MonoBehaviour
    {
        public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            action();
        }
    }
