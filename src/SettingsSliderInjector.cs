/*
 * Adds a "Dot Size" row to a settings panel by cloning the row that holds the private
 * _sensitivitySlider of a ButtonManager. Inject finds that template row and its parent panel. It
 * then either re-wires a row already named ItemDotSizeRow, or clones, relabels and places a new
 * one right after the template. The slider and the optional input field mirror each other. Slider
 * changes go through ItemDotSizePlugin.SetScale and rewrite the field text, and a confirmed edit
 * in the field sets the slider value, which fires the slider listener.
 */
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ItemDotSize
{
    internal static class SettingsSliderInjector
    {
        /// <summary>
        /// Resolved once by reflection. Null means the field is missing, and Inject then logs a
        /// warning and stops.
        /// </summary>
        private static readonly FieldInfo _sensitivitySliderField = typeof(ButtonManager).GetField(
            "_sensitivitySlider", BindingFlags.Instance | BindingFlags.NonPublic);

        private const string RowObjectName = "ItemDotSizeRow";

        public static void Inject(ButtonManager instance)
        {
            if (instance == null) return;
            if (_sensitivitySliderField == null)
            {
                ItemDotSizePlugin.LogWarning("[ItemDotSize] _sensitivitySlider field not found.");
                return;
            }

            var sensitivitySlider = _sensitivitySliderField.GetValue(instance) as Slider;
            if (sensitivitySlider == null)
            {
                ItemDotSizePlugin.LogWarning("[ItemDotSize] Sensitivity slider not found.");
                return;
            }

            // The slider's parent is taken as the whole row to copy, and that row's parent as the
            // panel holding the rows.
            Transform template = sensitivitySlider.transform.parent;
            if (template == null) return;
            Transform panel = template.parent;
            if (panel == null) return;

            // A row left from an earlier SetupUI call is only re-wired and never cloned again, so
            // repeated calls do not stack rows.
            Transform existing = panel.Find(RowObjectName);
            if (existing != null)
            {
                Slider existingSlider = existing.GetComponentInChildren<Slider>(true);
                TMP_InputField existingInput = existing.GetComponentInChildren<TMP_InputField>(true);
                if (existingSlider != null) ConfigureSlider(existingSlider, existingInput);
                return;
            }

            GameObject clone = Object.Instantiate(template.gameObject, panel);
            clone.name = RowObjectName;

            Slider newSlider = clone.GetComponentInChildren<Slider>(true);
            if (newSlider == null)
            {
                Object.Destroy(clone);
                ItemDotSizePlugin.LogWarning("[ItemDotSize] Cloned row has no Slider.");
                return;
            }

            TextMeshProUGUI label = FindLabel(clone.transform);
            if (label != null)
            {
                DisableLocalization(label);
                label.text = "Dot Size";
            }
            else
            {
                label = CreateFallbackLabel(clone.transform);
            }

            TMP_InputField input = clone.GetComponentInChildren<TMP_InputField>(true);
            ConfigureSlider(newSlider, input);
            ConfigureInputField(input, newSlider);

            // Puts the new row directly after the template among the panel's children, which sets
            // its order under a layout group.
            clone.transform.SetSiblingIndex(template.GetSiblingIndex() + 1);

            RectTransform cloneRect = clone.transform as RectTransform;
            if (cloneRect != null)
                cloneRect.anchoredPosition = Vector2.zero;

            RebuildLayouts(template, panel, clone);

            ItemDotSizePlugin.Log("[ItemDotSize] Injected 'Dot Size' row under panel '" + panel.name + "'.");
        }

        private static void ConfigureSlider(Slider slider, TMP_InputField input)
        {
            slider.minValue = ItemDotSizePlugin.MinScale;
            slider.maxValue = ItemDotSizePlugin.MaxScale;
            // A fresh event drops any listeners carried over from the cloned sensitivity slider.
            // The value is set before the new listener is added, so setup itself does not call
            // SetScale.
            slider.onValueChanged = new Slider.SliderEvent();
            slider.value = ItemDotSizePlugin.CurrentScale;
            slider.onValueChanged.AddListener(delegate (float value)
            {
                ItemDotSizePlugin.SetScale(value);
                if (input != null)
                    input.SetTextWithoutNotify(FormatScale(value));
            });
            if (input != null)
                input.SetTextWithoutNotify(FormatScale(slider.value));
        }

        private static void ConfigureInputField(TMP_InputField input, Slider slider)
        {
            if (input == null) return;
            // Both events are replaced so that handlers copied with the cloned field do not run.
            input.onEndEdit = new TMP_InputField.SubmitEvent();
            input.onValueChanged = new TMP_InputField.OnChangeEvent();
            input.contentType = TMP_InputField.ContentType.DecimalNumber;
            input.SetTextWithoutNotify(FormatScale(ItemDotSizePlugin.CurrentScale));
            input.onEndEdit.AddListener(delegate (string text)
            {
                // A parsed value is clamped, for example 9 becomes 5, and is then set on the
                // slider, whose listener saves it. Unparsable text is reset to the stored scale.
                if (TryParseScale(text, out float value))
                {
                    value = Mathf.Clamp(value, ItemDotSizePlugin.MinScale, ItemDotSizePlugin.MaxScale);
                    slider.value = value;
                }
                else
                {
                    input.SetTextWithoutNotify(FormatScale(ItemDotSizePlugin.CurrentScale));
                }
            });
        }

        private static string FormatScale(float value)
        {
            // Uses invariant culture with two decimals, so 2 shows as "2.00" whatever the system
            // locale.
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static bool TryParseScale(string text, out float value)
        {
            // Tries invariant culture first, then the current one, so "1,5" still reads as 1.5
            // where the comma is the decimal sign.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ||
                   float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        private static void RebuildLayouts(Transform row, Transform panel, GameObject cloneRow)
        {
            LayoutGroup cloneLayout = cloneRow.GetComponent<LayoutGroup>();
            if (cloneLayout != null)
                LayoutRebuilder.ForceRebuildLayoutImmediate(cloneRow.transform as RectTransform);

            var panelLayout = panel.GetComponent<LayoutGroup>();
            if (panelLayout != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(panel as RectTransform);
            }
            else
            {
                // Without a panel layout group, the row is placed by hand one template height plus
                // 8 units below the template. A template at y -100 that is 40 high gives y -148.
                RectTransform cloneRect = cloneRow.transform as RectTransform;
                RectTransform rowRect = row as RectTransform;
                if (cloneRect != null && rowRect != null)
                {
                    Vector2 pos = cloneRect.anchoredPosition;
                    pos.y = rowRect.anchoredPosition.y - (rowRect.rect.height + 8f);
                    cloneRect.anchoredPosition = pos;
                }
            }
            Canvas.ForceUpdateCanvases();
        }

        private static TextMeshProUGUI FindLabel(Transform row)
        {
            TMP_InputField input = row.GetComponentInChildren<TMP_InputField>(true);
            TextMeshProUGUI[] all = row.GetComponentsInChildren<TextMeshProUGUI>(true);
            if (all == null || all.Length == 0) return null;
            foreach (TextMeshProUGUI c in all)
            {
                // Text inside the input field belongs to the field itself, so the first text
                // outside it is taken as the row label.
                if (input != null && c.transform.IsChildOf(input.transform)) continue;
                return c;
            }
            return null;
        }

        private static TextMeshProUGUI CreateFallbackLabel(Transform clone)
        {
            // Falls back to the font of any TextMeshProUGUI in the scene when TMP has no default
            // font.
            TMP_FontAsset font = TMP_Settings.defaultFontAsset;
            if (font == null)
            {
                var anyText = Object.FindAnyObjectByType<TextMeshProUGUI>();
                if (anyText != null) font = anyText.font;
            }

            var labelGo = new GameObject("Label", typeof(RectTransform));
            labelGo.transform.SetParent(clone, false);
            var label = labelGo.AddComponent<TextMeshProUGUI>();
            if (font != null) label.font = font;
            label.fontSize = 22;
            label.color = Color.white;
            label.alignment = TextAlignmentOptions.Left;
            label.text = "Dot Size";

            RectTransform rect = labelGo.GetComponent<RectTransform>();
            // The label is anchored and pivoted at the row's left middle, sits 160 units to the
            // left of it, and is 150 by 30 in size.
            rect.anchorMin = new Vector2(0, 0.5f);
            rect.anchorMax = new Vector2(0, 0.5f);
            rect.pivot = new Vector2(0, 0.5f);
            rect.anchoredPosition = new Vector2(-160, 0);
            rect.sizeDelta = new Vector2(150, 30);
            return label;
        }

        private static void DisableLocalization(TextMeshProUGUI label)
        {
            MonoBehaviour[] components = label.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour comp in components)
            {
                if (comp == null) continue;
                string typeName = comp.GetType().Name;
                // Components whose type name contains Localize are turned off, so the text Inject
                // sets is left in place.
                if (typeName.IndexOf("Localize", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    typeName.IndexOf("Localized", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    comp.enabled = false;
                }
            }
        }
    }
}
