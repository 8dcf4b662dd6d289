// Stand-in for the Unity engine: UI components and their events, for the host to wire as a scene does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        // A copy whose listeners went through map (the engine points listeners inside a cloned
        // hierarchy at their copies).
        internal UnityEventBase CopyWith(Func<Delegate, Delegate> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.listeners.AddRange(listeners.Select(map));
            return copy;
        }
    }

    /// <summary>
    /// This stub has only AddListener and Invoke, whereas Unity's UnityEvent also offers
    /// RemoveListener, RemoveAllListeners and persistent listeners set in the editor.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action a in listeners.ToList())
            {
                a();
            }
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(Action<T> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T arg)
        {
            foreach (Action<T> a in listeners.ToList())
            {
                a(arg);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool value;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // Raises onValueChanged when the value changes, as the engine does.
        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Behaviour
    {
        string value = string.Empty;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value ?? string.Empty;
                    onValueChanged.Invoke(this.value);
                }
            }
        }
    }
}
