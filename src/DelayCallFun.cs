/*
 * Coroutine helpers that wait the given seconds of scaled game time, then invoke a callback,
 * optionally with a string; a MonoBehaviour must run them through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class DelayCallFun : MonoBehaviour
{
    public static IEnumerator DoDelay(System.Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }


    public static IEnumerator DoDelay(System.Action<string> action,string str,float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action(str);
    }
}
