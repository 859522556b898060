// Stand-in for the game's classes that the plug-in patches, in the global namespace as the game
// has them: the item dots and the settings screen with its sensitivity row.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CloseItemsUI : MonoBehaviour
{
    private List<Image> _closeItemsDots;

    public void InitializeLocal()
    {
        _closeItemsDots = new List<Image>();
        for (int i = 0; i < 3; i++)
            _closeItemsDots.Add(ButtonManager.Create("Dot" + i, transform, typeof(Image)).GetComponent<Image>());
    }
}

/// <summary>
/// Stands for any localization component; it would set the label's text from the language.
/// </summary>
public class LocalizeText : MonoBehaviour { }

public class ButtonManager : MonoBehaviour
{
    private Slider _sensitivitySlider;

    /// <summary>
    /// Builds the panel on the first call; later calls leave it as it is.
    /// </summary>
    public void SetupUI()
    {
        if (_sensitivitySlider != null) return;
        Transform panel = Create("Panel", transform).transform;
        var row = (RectTransform)Create("SensitivityRow", panel).transform;
        row.anchoredPosition = new Vector2(0, -100);
        row.sizeDelta = new Vector2(400, 40);
        Create("Label", row, typeof(TextMeshProUGUI), typeof(LocalizeText)).GetComponent<TextMeshProUGUI>().text = "Sensitivity";
        _sensitivitySlider = Create("Slider", row, typeof(Slider)).GetComponent<Slider>();
        _sensitivitySlider.minValue = 0.1f;
        _sensitivitySlider.maxValue = 10f;
        _sensitivitySlider.value = PlayerPrefs.GetFloat("Sensitivity", 1f);
        _sensitivitySlider.onValueChanged.AddListener(v => PlayerPrefs.SetFloat("Sensitivity", v));
        Create("Text", Create("Input", row, typeof(TMP_InputField)).transform, typeof(TextMeshProUGUI));
    }

    internal static GameObject Create(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent, false);
        return go;
    }
}
