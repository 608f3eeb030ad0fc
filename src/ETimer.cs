using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One-shot timer on the MonoLizer host: calls back once, that many (scaled) seconds later.
/// </summary>
public class ETimer
{
    public static Coroutine CreateTimer(float seconds, UnityAction callback)
    {
        return Singleton<MonoLizer>.Instance.StartRoutine(Wait(seconds, callback));
    }

    private static IEnumerator Wait(float seconds, UnityAction callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }
}
