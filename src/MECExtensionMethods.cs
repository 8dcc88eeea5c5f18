using System.Collections.Generic;
using System.Threading;
using MEC;
using UnityEngine;

/// <summary>
/// Wrappers that end a MEC coroutine once a GameObject is destroyed or inactive.
/// </summary>
public static class MECExtensionMethods {
    /// <summary>
    /// Runs the coroutine until it finished or the gameObject becomes
    /// inactive or destroyed.
    /// </summary>
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject) {
        // Off the main thread, the current value is yielded again without stepping. On the main
        // thread, the object checks run before MoveNext, so a destroyed or inactive object stops
        // the inner coroutine without advancing it.
        while (Timing.MainThread != Thread.CurrentThread || (gameObject && gameObject.activeInHierarchy && coroutine.MoveNext())) {
            yield return coroutine.Current;
        }
    }

    /// <summary>
    /// Runs the coroutine until it finished or either of the gameObjects become
    /// inactive or destroyed
    /// </summary>
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject1, GameObject gameObject2) {
        // Same rule as above: the coroutine stops if either object fails the check.
        while (Timing.MainThread != Thread.CurrentThread || (gameObject1 && gameObject1.activeInHierarchy && gameObject2 && gameObject2.activeInHierarchy && coroutine.MoveNext())) {
            yield return coroutine.Current;
        }
    }

    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject1, GameObject gameObject2, GameObject gameObject3) {
        // Same rule as above: the coroutine stops if any of the three objects fails the check.
        while (Timing.MainThread != Thread.CurrentThread || (gameObject1 && gameObject1.activeInHierarchy &&
                   gameObject2 && gameObject2.activeInHierarchy && gameObject3 && gameObject3.activeInHierarchy && coroutine.MoveNext())) {
            yield return coroutine.Current;
        }
    }
}
