// Stand-in for Unity's engine: the UI components (UnityEngine.UI) and their events (UnityEngine.Events).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public sealed class Text : Component
    {
        public string text = "";
    }

    public sealed class Image : Component
    {
        public Sprite sprite;
    }

    public sealed class Slider : Component
    {
        /// <summary>
        /// Unlike Unity's Slider, which clamps value to its minimum and maximum and raises
        /// onValueChanged, this stub stores any number, even one above maxValue, and fires no
        /// event.
        /// </summary>
        public float value, maxValue = 1;
    }

    public sealed class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public sealed class Toggle : Component
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // a change fires onValueChanged
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        // a copied object gets its own listeners
        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}
