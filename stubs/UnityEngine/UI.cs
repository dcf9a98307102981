// Stand-in for the Unity engine: the UI components (UnityEngine.UI) and events (UnityEngine.Events) that the game uses.
// Nothing is drawn; the host clicks a button by invoking onClick when it is usable.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> itsCalls = new List<Action>();
        public void AddListener(Action call) => itsCalls.Add(call);
        public void Invoke() => itsCalls.ForEach(c => c());
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> itsCalls = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => itsCalls.Add(call);
        public void Invoke(T0 arg0) => itsCalls.ForEach(c => c(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Behaviour
    {
    }

    // Turning a toggle on turns off the others of its group.
    public class Toggle : Selectable
    {
        bool itsOn;
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => itsOn;
            set
            {
                // Unity keeps the last toggle of a group on when that group disallows switching
                // off; this stub lets any toggle go off.
                if (value == itsOn)
                    return;
                itsOn = value;
                if (value && group)
                    foreach (Toggle other in group.GetComponentsInChildren<Toggle>(true))
                        if (other != this && other.group == group)
                            other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float itsValue;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => itsValue;
            set
            {
                // The range is fixed at 0 to 1 in this stub, whereas Unity clamps to the slider's
                // minValue and maxValue, which default to those bounds.
                value = Math.Clamp(value, 0f, 1f);
                if (value == itsValue)
                    return;
                itsValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
