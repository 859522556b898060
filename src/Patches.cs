/*
 * Two Harmony postfixes. One re-applies the stored scale after CloseItemsUI.InitializeLocal, and
 * the other adds the dot size row after ButtonManager.SetupUI.
 */
using HarmonyLib;
using UnityEngine.UI;

namespace ItemDotSize
{
    [HarmonyPatch(typeof(CloseItemsUI), nameof(CloseItemsUI.InitializeLocal))]
    internal static class CloseItemsUI_InitializeLocal_Patch
    {
        private static void Postfix() => DotSizeController.ApplyScale(ItemDotSizePlugin.CurrentScale);
    }

    [HarmonyPatch(typeof(ButtonManager), "SetupUI")]
    internal static class ButtonManager_SetupUI_Patch
    {
        private static void Postfix(ButtonManager __instance) => SettingsSliderInjector.Inject(__instance);
    }
}
