/*
 * Scales every image in the private _closeItemsDots list of each CloseItemsUI found in the scene,
 * reading that list by reflection. The plugin calls it whenever the stored scale changes, and a
 * patch calls it after CloseItemsUI.InitializeLocal.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace ItemDotSize
{
    internal static class DotSizeController
    {
        /// <summary>
        /// Looked up once. It stays null if the field is absent, and ApplyScale checks for that
        /// before any use.
        /// </summary>
        private static readonly FieldInfo _dotsField = typeof(CloseItemsUI).GetField(
            "_closeItemsDots", BindingFlags.Instance | BindingFlags.NonPublic);

        public static void ApplyScale(float scale)
        {
            if (_dotsField == null)
            {
                Debug.LogWarning("[ItemDotSize] Could not find CloseItemsUI._closeItemsDots field.");
                return;
            }

            CloseItemsUI[] instances = Object.FindObjectsByType<CloseItemsUI>(FindObjectsSortMode.None);
            foreach (CloseItemsUI instance in instances)
            {
                if (instance == null) continue;
                var dots = _dotsField.GetValue(instance) as List<Image>;
                if (dots == null) continue;
                // Only x and y are scaled and z stays 1, so a scale of 2 gives (2, 2, 1).
                Vector3 s = new Vector3(scale, scale, 1f);
                foreach (Image dot in dots)
                {
                    if (dot != null) dot.transform.localScale = s;
                }
            }
        }
    }
}
