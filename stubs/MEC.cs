// Small working replacement for the MEC coroutine library: only the members the game calls.
// Coroutines run on a controller object that the engine updates every frame.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace MEC {

    public class Timing : MonoBehaviour {
        static Timing controller;
        readonly List<IEnumerator<float>> running = new List<IEnumerator<float>>();

        public static Thread MainThread { get; private set; }

        void Awake() {
            MainThread = Thread.CurrentThread;
        }

        /// <summary>
        /// Runs to the first yield at once, then on each frame once the time it yielded has come.
        /// </summary>
        public static void RunCoroutine(IEnumerator<float> coroutine) {
            if (!controller) controller = new GameObject("Timing Controller").AddComponent<Timing>();
            if (coroutine.MoveNext()) controller.running.Add(coroutine);
        }

        public static float WaitForSeconds(float waitTime) => Time.time + waitTime;

        void Update() {
            foreach (IEnumerator<float> coroutine in running.ToList())
                if (coroutine.Current <= Time.time && !coroutine.MoveNext()) running.Remove(coroutine);
        }
    }
}
