/*
 * Applies the Harmony patches on load and removes them on destroy. It also keeps the dot scale in
 * PlayerPrefs. SetScale clamps a value, saves it and pushes it to the live dots. CurrentScale
 * reads it back for the patches and the settings slider, falling back to 2 when nothing is stored.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace ItemDotSize
{
    [BepInPlugin(PluginInfo.PLUGIN_GUID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    public class ItemDotSizePlugin : BaseUnityPlugin
    {
        public const string DotSizePrefKey = "ItemDotSize";
        public const float DefaultScale = 2.0f;
        public const float MinScale = 0.5f;
        public const float MaxScale = 5.0f;

        public static ItemDotSizePlugin Instance { get; private set; }
        private Harmony _harmony;

        private void Awake()
        {
            // Set before patching so the static Log helpers work from then on. They do nothing
            // while Instance is null.
            Instance = this;
            _harmony = new Harmony(PluginInfo.PLUGIN_GUID);
            _harmony.PatchAll();
            Logger.LogInfo("Loaded Item Dot Size v" + PluginInfo.PLUGIN_VERSION);
        }

        private void OnDestroy()
        {
            _harmony?.UnpatchSelf();
            _harmony = null;
        }

        public static float CurrentScale => PlayerPrefs.GetFloat(DotSizePrefKey, DefaultScale);

        public static void SetScale(float value)
        {
            // The value is clamped before saving, so 7 is stored and applied as 5, and 0.1 as 0.5.
            value = Mathf.Clamp(value, MinScale, MaxScale);
            PlayerPrefs.SetFloat(DotSizePrefKey, value);
            PlayerPrefs.Save();
            DotSizeController.ApplyScale(value);
        }

        public static void Log(string message) => Instance?.Logger.LogInfo(message);
        public static void LogWarning(string message) => Instance?.Logger.LogWarning(message);
    }
}
