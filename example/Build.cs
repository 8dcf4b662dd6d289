/*
 * Creates GameObjects and UI components with one call each, so the scene builders read like a
 * scene's layout. Every helper goes through Obj, which parents, tags and sets the active state,
 * and then adds a single component and fills in its text, sprite or listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // What a scene file holds, written as code: objects, their components and the UI wiring.
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
        {
            GameObject g = new GameObject(name);
            if (parent != null)
            {
                g.transform.SetParent(parent);
            }
            if (tag != null)
            {
                g.tag = tag;
            }
            // The active state is set last. Passing false gives an object that stays hidden until
            // something calls SetActive(true), which is how the scenes build their panels.
            g.SetActive(active);
            return g;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        // Blank placeholder art, named for what it stands for.
        public static Sprite Blank(string name)
        {
            return new Sprite { name = name };
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            Text t = Add<Text>(name, parent, active);
            t.text = text;
            return t;
        }

        public static Image Picture(string name, Transform parent, string sprite = null, bool active = true)
        {
            Image i = Add<Image>(name, parent, active);
            // A null name leaves the Image without a sprite, so Host.Look lists no image for it. A
            // name gives a blank sprite that carries that name, such as "sky".
            i.sprite = sprite == null ? null : Blank(sprite);
            return i;
        }

        // A button with its label as a child, as the engine's UI button is made.
        public static Button Button(string name, Transform parent, string label, Action onClick, bool active = true)
        {
            Button b = Add<Button>(name, parent, active);
            // The Image gives the button something to draw. Its sprite stays null, so Look reports
            // the object only as a button.
            b.gameObject.AddComponent<Image>();
            // The label is named after the button plus " Text". Host.Named finds a button by its
            // words through a shown Text whose parent has a Button.
            Label(name + " Text", b.transform, label);
            b.onClick.AddListener(onClick);
            return b;
        }

        public static Toggle Toggle(string name, Transform parent, Action<bool> onValueChanged, bool isOn = false)
        {
            Toggle t = Add<Toggle>(name, parent);
            // isOn is set before the listener is added, so the initial value never reaches
            // onValueChanged.
            t.isOn = isOn;
            if (onValueChanged != null)
            {
                t.onValueChanged.AddListener(onValueChanged);
            }
            return t;
        }

        public static InputField Field(string name, Transform parent, Action<string> onValueChanged = null)
        {
            InputField f = Add<InputField>(name, parent);
            if (onValueChanged != null)
            {
                f.onValueChanged.AddListener(onValueChanged);
            }
            return f;
        }
    }
}
