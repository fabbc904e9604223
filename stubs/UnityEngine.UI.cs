// Stand-in for Unity's UI and events (namespaces UnityEngine.UI and UnityEngine.Events), which can't
// be had here: only the members that the game's scripts call, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        /// <summary>
        /// Starts as null in this stub, while Unity's Text starts with an empty string.
        /// </summary>
        public string text;
    }

    public class Image : Graphic { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// Kept within minValue..maxValue, rounded when wholeNumbers; a change is announced.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                float kept = Math.Max(minValue, Math.Min(value, maxValue));
                if (wholeNumbers) kept = MathF.Round(kept);
                if (kept == current) return;
                current = kept;
                onValueChanged.Invoke(kept);
            }
        }
    }

    public class Dropdown : Selectable
    {
        int current;
        public List<OptionData> options = new List<OptionData>();

        /// <summary>
        /// Kept within the options.
        /// </summary>
        public int value
        {
            get => current;
            // Unity's Dropdown announces a change through onValueChanged; this stub has no such
            // event and only stores the clamped index.
            set => current = Math.Max(0, Math.Min(value, options.Count - 1));
        }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        public void AddOptions(List<string> labels) => options.AddRange(labels.Select(label => new OptionData { text = label }));

        public class OptionData
        {
            public string text;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Action listener in listeners.ToList()) listener();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> listener in listeners.ToList()) listener(arg0);
        }
    }
}
