/*
 * Checks through xUnit that the item dot size plug-in scales the dots CloseItemsUI builds, adds a
 * Dot Size row to the ButtonManager panel, and keeps slider, box, saved scale and dots in step.
 * Each test starts from a saved dot size of 3 and a sensitivity of 1, set before the plug-in
 * component is added. Dispose tears down every root object, so each test builds fresh game objects
 * through BuildDots and SetupPanel. Submit stands in for a typed entry by setting the box text and
 * then firing onEndEdit.
 */
using System;
using ItemDotSize;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Goes through the game's own calls, so the plug-in's Harmony patches run; the plug-in is loaded
/// before each test and everything is destroyed after it.
/// </summary>
public class ItemDotSizeTests : IDisposable
{
    private readonly GameObject _host = new GameObject("Plugin");

    public ItemDotSizeTests()
    {
        // PlayerPrefs values sit in a static dictionary that outlives each test, so both keys are
        // reset here, ahead of adding the plug-in.
        PlayerPrefs.SetFloat(ItemDotSizePlugin.DotSizePrefKey, 3f);
        PlayerPrefs.SetFloat("Sensitivity", 1f);
        _host.AddComponent<ItemDotSizePlugin>();
    }

    public void Dispose()
    {
        // Only roots are destroyed, because destroying a GameObject here also takes its children;
        // the found array is a snapshot, so removals do not disturb the loop.
        foreach (Transform t in Object.FindObjectsByType<Transform>(FindObjectsSortMode.None))
            if (t.parent == null) Object.Destroy(t.gameObject);
    }

    private static Image[] BuildDots()
    {
        var ui = new GameObject("Items").AddComponent<CloseItemsUI>();
        ui.InitializeLocal();
        return ui.GetComponentsInChildren<Image>(true);
    }

    private static Transform SetupPanel()
    {
        var buttons = new GameObject("Buttons").AddComponent<ButtonManager>();
        buttons.SetupUI();
        return buttons.transform.Find("Panel");
    }

    private static void AssertScale(float s, Image[] dots) =>
        Assert.All(dots, d => Assert.Equal(new Vector3(s, s, 1), d.transform.localScale));

    private static void Submit(TMP_InputField box, string text)
    {
        box.text = text;
        box.onEndEdit.Invoke(text);
    }

    [Fact]
    public void LoadPatchesTheGameAndDestroyUnpatches()
    {
        // With the plug-in loaded, new dots take the saved size 3; once the host is destroyed,
        // newly built dots keep the default scale 1.
        AssertScale(3, BuildDots());
        Object.Destroy(_host);
        AssertScale(1, BuildDots());
    }

    [Fact]
    public void DotsTakeSavedSizeBesideAnUnbuiltDotList()
    {
        // This CloseItemsUI never runs InitializeLocal, so it has no dot list; the built one must
        // still get all three dots at size 3.
        new GameObject("Unbuilt").AddComponent<CloseItemsUI>();
        Image[] dots = BuildDots();
        Assert.Equal(3, dots.Length);
        AssertScale(3, dots);
    }

    [Fact]
    public void SetupUIAddsOneDotSizeRowBelowSensitivityAndRewiresItLater()
    {
        Transform panel = SetupPanel();
        // The saved size changes to 4 between the two SetupUI calls; the panel must still hold
        // only two sliders, and the row shows 4.
        PlayerPrefs.SetFloat(ItemDotSizePlugin.DotSizePrefKey, 4f);
        panel.parent.GetComponent<ButtonManager>().SetupUI();

        Transform sensitivity = panel.Find("SensitivityRow");
        var row = (RectTransform)panel.Find("ItemDotSizeRow");
        Assert.Equal(2, panel.GetComponentsInChildren<Slider>(true).Length);
        // -148 is 48 below the sensitivity row at -100.
        Assert.Equal(-148f, row.anchoredPosition.y);
        Assert.Equal("Dot Size", row.GetComponentInChildren<TextMeshProUGUI>(true).text);
        Assert.False(row.GetComponentInChildren<LocalizeText>(true).enabled);
        Assert.True(sensitivity.GetComponentInChildren<LocalizeText>(true).enabled);
        Slider slider = row.GetComponentInChildren<Slider>(true);
        Assert.Equal((0.5f, 5f, 4f), (slider.minValue, slider.maxValue, slider.value));
        Assert.Equal("4.00", row.GetComponentInChildren<TMP_InputField>(true).text);
    }

    [Fact]
    public void RowInLayoutGroupFollowsSensitivityByOrderAndMissingLabelIsCreated()
    {
        Transform panel = SetupPanel();
        // With a LayoutGroup on the panel, the rebuilt row is expected at position zero and placed
        // by sibling order right after SensitivityRow, ahead of the added Back row.
        panel.gameObject.AddComponent<LayoutGroup>();
        new GameObject("Back", typeof(RectTransform)).transform.SetParent(panel, false);
        Object.Destroy(panel.Find("ItemDotSizeRow").gameObject);
        Object.Destroy(panel.Find("SensitivityRow").Find("Label").gameObject);
        panel.parent.GetComponent<ButtonManager>().SetupUI();

        var row = (RectTransform)panel.Find("ItemDotSizeRow");
        Assert.Equal(Vector2.zero, row.anchoredPosition);
        Assert.Equal(panel.Find("SensitivityRow").GetSiblingIndex() + 1, row.GetSiblingIndex());
        Assert.Equal("Dot Size", row.Find("Label").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void SliderSavesAppliesAndWritesBoxLeavingSensitivity()
    {
        Transform row = SetupPanel().Find("ItemDotSizeRow");
        Image[] dots = BuildDots();
        // The slider's onValueChanged must save 1.5, scale the dots and write "1.50" in the box,
        // leaving the sensitivity pref at 1.
        row.GetComponentInChildren<Slider>(true).value = 1.5f;

        Assert.Equal(1.5f, ItemDotSizePlugin.CurrentScale);
        AssertScale(1.5f, dots);
        Assert.Equal("1.50", row.GetComponentInChildren<TMP_InputField>(true).text);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Sensitivity", 0f));

        // SetScale is capped at the slider's maximum: 7 gives 5.
        ItemDotSizePlugin.SetScale(7f);
        Assert.Equal(5f, ItemDotSizePlugin.CurrentScale);
    }

    [Fact]
    public void TypedSizeIsClampedAndNonNumbersAreReverted()
    {
        TMP_InputField box = SetupPanel().Find("ItemDotSizeRow").GetComponentInChildren<TMP_InputField>(true);
        // Typed values pass through onEndEdit: "9" is clamped to 5 and shown as "5.00"; "abc" is
        // rejected, and the box returns to "5.00".
        Submit(box, "1.5");
        Assert.Equal(("1.50", 1.5f), (box.text, ItemDotSizePlugin.CurrentScale));
        Submit(box, "9");
        Assert.Equal(("5.00", 5f), (box.text, ItemDotSizePlugin.CurrentScale));
        Submit(box, "abc");
        Assert.Equal(("5.00", 5f), (box.text, ItemDotSizePlugin.CurrentScale));
    }
}
