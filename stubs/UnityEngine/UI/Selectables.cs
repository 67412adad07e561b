// Stand-in for UnityEngine.UI Selectable, Button, Toggle, Slider and Dropdown (Unity UI): state plus events;
// the host taps through onClick / isOn. Value setters fire onValueChanged only when the value changes.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on = true;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            // Unlike Unity, no ToggleGroup is told when a toggle turns on; only the event fires.
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current, min, max = 1f;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        // Changing a bound clamps the value again.
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }

        public float value
        {
            get => current;
            set
            {
                var v = Mathf.Clamp(value, min, max);
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }

            public string text { get; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int current;

        public DropdownEvent onValueChanged { get; } = new DropdownEvent();
        public List<OptionData> options { get; } = new List<OptionData>();

        public int value
        {
            get => current;
            set
            {
                // Unlike Unity, no caption text is refreshed here; only the index changes and the
                // event fires.
                if (value == current || options.Count == 0) return;
                current = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(current);
            }
        }

        public void AddOptions(List<OptionData> more) => options.AddRange(more);
    }
}
