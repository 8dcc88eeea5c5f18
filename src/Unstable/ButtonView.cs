/*
 * Forwards a UI Button click to evt, passing this ButtonView so a listener can tell which button
 * fired.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Unstable
{
    public class ButtonView : MonoBehaviour
    {        
        [Tooltip("The method name of the Base Canvas script that contains this panel")]
        public string methodName;

        [HideInInspector]
        public UIButtonViewEvent evt;

        void Awake()
        {
            // With no methodName the click listener is never attached.
            if (string.IsNullOrEmpty(methodName))
            {
                return;
            }           

            Button myButton = GetComponent<Button>();
            myButton.onClick.AddListener(OnClicked);
        }

        public void OnClicked()
        {
            // Clicks are ignored while the component is disabled; the name is logged only in
            // development builds.
            if (!enabled) return;
            if (Debug.isDebugBuild)
            {
                Debug.Log($"OnClicked: { this.name }");
            }

            evt.Invoke(this);
        }
    }

    [Serializable]
    public class UIButtonViewEvent : UnityEvent<ButtonView>
    {

    }
}
