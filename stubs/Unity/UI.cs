// Stand-in for the Unity engine's UI and TextMeshPro, not the engine: only the members that src/ and
// host/ use. Each change a person would see is printed by the stand-in's renderer, Engine.Log.
using System;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        float _maxValue = 1, _value;

        // The minimum is 0; the value is kept between 0 and the maximum.
        public float maxValue { get => _maxValue; set { _maxValue = value; this.value = _value; } }
        public float value
        {
            get => _value;
            set
            {
                _value = Math.Clamp(value, 0, _maxValue);
                Engine.Log(gameObject, $"{_value} of {_maxValue}");
            }
        }
        public float normalizedValue => _value / _maxValue;
    }

    public class Image : Component
    {
        Color _color = new Color(1, 1, 1);
        public Color color { get => _color; set { _color = value; Engine.Log(gameObject, "colour " + value); } }
    }

    public class Button : Component
    {
        bool _interactable = true;
        public bool interactable
        {
            get => _interactable;
            set
            {
                if (_interactable != value) Engine.Log(gameObject, value ? "enabled" : "disabled");
                _interactable = value;
            }
        }

        // Set by host/: the method that the scene wires to this button.
        public Action onClick;

        // Does nothing, and says so, while the button is not interactable or its object is hidden.
        public bool Click()
        {
            if (!interactable || !gameObject.activeSelf || destroyed) return false;
            onClick();
            return true;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        string _text = "";
        public string text { get => _text; set { _text = value; UnityEngine.Engine.Log(gameObject, "\"" + value + "\""); } }
    }
}
