// Stand-in for TextMesh Pro: text and number-box components that hold their values; nothing is
// drawn.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_FontAsset { }

    public static class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset;
    }

    public enum TextAlignmentOptions { Left }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
        public TMP_FontAsset font;
        public float fontSize;
        public Color color;
        public TextAlignmentOptions alignment;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public enum ContentType { DecimalNumber }

        /// <summary>
        /// A plain field here, so assigning it fires no onValueChanged, unlike TextMesh Pro, whose
        /// text setter notifies listeners.
        /// </summary>
        public string text;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public ContentType contentType;

        public void SetTextWithoutNotify(string value) => text = value;
    }
}
