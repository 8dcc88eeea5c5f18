// Small working replacement for the LUT library: only the members the game calls.
using System;
using UnityEngine;

namespace LUT {

    /// <summary>
    /// The one awoken (or last enabled) T is the Instance.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        public static T Instance { get; private set; }

        protected void Awake() {
            Instance = this as T;
        }

        protected void OnEnable() {
            Instance = this as T;
        }
    }
}

namespace LUT.Events {

    public class EventObject {
        Action listeners;

        public void Register(Action listener) => listeners += listener;
        public void Unregister(Action listener) => listeners -= listener;
    }
}

namespace LUT.Events.Primitives {

    public class EventInt {
        Action<int> listeners;

        public void Register(Action<int> listener) => listeners += listener;
        public void Invoke(int value) => listeners?.Invoke(value);
    }
}
