namespace ItemDotSize
{
    internal static class PluginInfo
    {
        /// <summary>
        /// The Harmony id and the BepInPlugin id of ItemDotSizePlugin.
        /// </summary>
        public const string PLUGIN_GUID = "com.raldator.howtofish.itemdotsize";
        public const string PLUGIN_NAME = "Item Dot Size";
        public const string PLUGIN_VERSION = "1.0.2";
    }
}
