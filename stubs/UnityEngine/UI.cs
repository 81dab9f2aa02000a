// Plain stand-in for the Unity engine: UnityEngine.Events and the UI components (Text, Image, Button, Slider).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> calls = new();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    // onClick.Invoke() runs the listeners whatever interactable says; the host checks it before a tap.
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float min, max = 1, current;
        public float minValue { get { return min; } set { min = value; current = Mathf.Clamp(current, min, max); } }
        public float maxValue { get { return max; } set { max = value; current = Mathf.Clamp(current, min, max); } }
        /// <summary>
        /// Setting value here raises no change event, unlike Unity's Slider, whose value setter
        /// invokes onValueChanged when the value changes.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }
}
