// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events), event triggers
// (UnityEngine.EventSystems) and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
        internal override UnityEventBase Copy() { UnityEvent e = (UnityEvent)MemberwiseClone(); e.calls = new List<UnityAction>(calls); return e; }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) { calls.Add(call); }
        public void Invoke(T arg) { foreach (Action<T> call in calls.ToArray()) call(arg); }
        internal override UnityEventBase Copy() { UnityEvent<T> e = (UnityEvent<T>)MemberwiseClone(); e.calls = new List<Action<T>>(calls); return e; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public Graphic placeholder;
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            // Unlike Unity's Slider, this stub has no minValue, maxValue or wholeNumbers and
            // stores any value unclamped; Unity clamps into 0 to 1 by default.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    /// <summary>The pointer down and up events, wired by the host.</summary>
    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// Unity's EventTrigger holds a triggers list of entries keyed by event type; these two
        /// fixed events replace it.
        /// </summary>
        public UnityEvent pointerDown = new UnityEvent(), pointerUp = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, through the builder the host registered.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
