// Stand-in for DOTween (DG.Tweening): only the delayed call the game makes, run on the engine's frame loop.
// Not DOTween's code.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOVirtual
    {
        private class Runner : MonoBehaviour { }

        private static Runner _runner;

        public static void DelayedCall(float delay, TweenCallback callback)
        {
            if (!_runner) _runner = new GameObject("[DOTween]").AddComponent<Runner>();
            _runner.StartCoroutine(Call(delay, callback));
        }

        private static IEnumerator Call(float delay, TweenCallback callback)
        {
            yield return new WaitForSeconds(delay);
            callback();
        }
    }
}
