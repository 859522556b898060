// Stand-in for Unity's UI package: the components the plug-in reads and sets. Nothing is drawn
// and no layout is computed.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        private float _value;

        /// <summary>
        /// Clamped to minValue..maxValue; fires onValueChanged only when the value changes.
        /// </summary>
        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (value == _value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class LayoutGroup : MonoBehaviour { }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
