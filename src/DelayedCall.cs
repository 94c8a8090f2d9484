using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in seconds, from an object kept across scenes.
/// </summary>
public class DelayedCall : MonoBehaviour
{
    public static void sExecute(Action action, float delay)
    {
        GameObject delayedCallObject = new GameObject("DelayedCall");
        DontDestroyOnLoad(delayedCallObject);
        DelayedCall delayedCall = delayedCallObject.AddComponent<DelayedCall>();
        delayedCall.StartCoroutine(delayedCall.Execute(action, delay));
    }

    private IEnumerator Execute(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
        Destroy(gameObject);
    }
}
