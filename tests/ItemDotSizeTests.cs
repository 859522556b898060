using System;
using ItemDotSize;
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
        PlayerPrefs.SetFloat(ItemDotSizePlugin.DotSizePrefKey, 3f);
        PlayerPrefs.SetFloat("Sensitivity", 1f);
        _host.AddComponent<ItemDotSizePlugin>();
    }

    public void Dispose()
    {
        foreach (Transform t in Object.FindObjectsByType<Transform>())
            if (t.parent == null) Object.Destroy(t.gameObject);
    }

    private static Image[] BuildDots()
    {
        var ui = new GameObject("Items").AddComponent<CloseItemsUI>();
        ui.InitializeLocal();
        return ui.GetComponentsInChildren<Image>(true);
    }

    private static void AssertScale(float s, Image[] dots) =>
        Assert.All(dots, d => Assert.Equal(new Vector3(s, s, 1), d.transform.localScale));

    [Fact]
    public void LoadPatchesTheGameAndDestroyUnpatches()
    {
        AssertScale(3, BuildDots());
        Object.Destroy(_host);
        AssertScale(1, BuildDots());
    }
}
