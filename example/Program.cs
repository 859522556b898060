// Does the host's part: BepInEx adds the plug-in, the game sets up its settings and item dots, and
// each argument is a user's input on the Dot Size row ("slider=N" moves the slider, anything else
// is typed into the box and submitted).
using System;
using System.Globalization;
using System.Linq;
using ItemDotSize;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

new GameObject("BepInEx_Manager").AddComponent<ItemDotSizePlugin>();
var buttons = new GameObject("ButtonManager").AddComponent<ButtonManager>();
buttons.SetupUI();
var items = new GameObject("CloseItemsUI").AddComponent<CloseItemsUI>();
items.InitializeLocal();

Transform panel = buttons.transform.Find("Panel");
foreach (RectTransform row in panel.GetComponentsInChildren<RectTransform>(true).Where(t => t.parent == panel))
    Print($"row '{row.GetComponentInChildren<TextMeshProUGUI>(true).text}' at y {row.anchoredPosition.y}");
Transform dotRow = panel.Find("ItemDotSizeRow");
Slider slider = dotRow.GetComponentInChildren<Slider>(true);
TMP_InputField box = dotRow.GetComponentInChildren<TMP_InputField>(true);
Print($"box {box.text}, dots {Dots()}");

foreach (string arg in args)
{
    if (arg.StartsWith("slider="))
        slider.value = float.Parse(arg.Substring(7), CultureInfo.InvariantCulture);
    else
    {
        box.text = arg;
        box.onEndEdit.Invoke(arg);
    }
    Print($"{arg}: box {box.text}, slider {slider.value} ({slider.minValue} to {slider.maxValue}), dots {Dots()}, saved {ItemDotSizePlugin.CurrentScale}");
}

string Dots() => string.Join(", ", items.GetComponentsInChildren<Image>(true)
    .Select(d => string.Create(CultureInfo.InvariantCulture, $"{d.transform.localScale.x} x {d.transform.localScale.y}")).Distinct());

void Print(FormattableString line) => Console.WriteLine(line.ToString(CultureInfo.InvariantCulture));
