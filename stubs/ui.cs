// Stand-in for the game engine's UI, events, TextMeshPro, audio mixer and 2D lights: plain values and
// change events, nothing drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T value) { foreach (Action<T> call in listeners.ToArray()) call(value); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new();
    }

    // Each control raises its change event only when the value really changes.
    public class Slider : Behaviour
    {
        float value_;
        public UnityEvent<float> onValueChanged = new();
        public float value { get => value_; set { if (value_ != value) { value_ = value; onValueChanged.Invoke(value); } } }
    }

    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new();
        public bool isOn { get => on; set { if (on != value) { on = value; onValueChanged.Invoke(value); } } }
    }

    public class Image : Behaviour { }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Behaviour
    {
        int value_;
        public List<string> options = new();
        public UnityEvent<int> onValueChanged = new();
        // Held within the options, as in the engine.
        public int value
        {
            get => value_;
            set { value = Math.Clamp(value, 0, Math.Max(options.Count - 1, 0)); if (value_ != value) { value_ = value; onValueChanged.Invoke(value); } }
        }
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> list) => options.AddRange(list);
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour { public float pointLightOuterRadius; }
}
