// Stand-in for the Unity engine's UI module (the host, not rebuilt): only the members the game
// calls. Nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {

    public abstract class Graphic : MonoBehaviour {
        // Whether taps on this area reach its button.
        public bool raycastTarget = true;

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class VertexHelper {
        public void Clear() { }
    }

    public class Text : Graphic {
        public string text;
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour {
        float current;

        public float minValue;
        public float maxValue = 1;

        public float value {
            get => current;
            set => current = Math.Min(Math.Max(value, minValue), maxValue);
        }
    }

    public class Button : MonoBehaviour {
        public UnityEvent onClick = new UnityEvent();
    }
}
