using UnityEngine;
using System.Collections;
using CurveUtilityDuplicates;

/// <summary>
/// Runs a function every frame on a host's coroutine for as long as a condition holds (until the
/// condition is false: "bang"), then optionally a last function.
/// </summary>
public static class CurveUtility
{
    public static void DoFuncUntilBangFunc(EmptyVoid func, EmptyBool condition, MonoBehaviour host)
    {
        host.StartCoroutine(DoWhile(func, condition, null));
    }

    public static void DoFuncUntilBangFuncThenFunc(EmptyVoid func, EmptyBool condition, EmptyVoid then, MonoBehaviour host)
    {
        host.StartCoroutine(DoWhile(func, condition, then));
    }

    private static IEnumerator DoWhile(EmptyVoid func, EmptyBool condition, EmptyVoid then)
    {
        while (condition())
        {
            func();
            yield return null;
        }

        if (then != null) then();
    }
}
