// Stand-in for BepInEx, the loader that adds the plug-in to a GameObject, and for UnpatchSelf from
// its Harmony fork (not served), which hands on to Lib.Harmony.
using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;

        public string Name { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() => Logger = new Logging.ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);

        protected Logging.ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string _sourceName;

        public ManualLogSource(string sourceName) => _sourceName = sourceName;

        public void LogInfo(object data) => Console.WriteLine("[Info   :" + _sourceName + "] " + data);
        public void LogWarning(object data) => Console.WriteLine("[Warning:" + _sourceName + "] " + data);
    }
}

namespace HarmonyLib
{
    public static class HarmonyUnpatchExtensions
    {
        public static void UnpatchSelf(this Harmony harmony) => harmony.UnpatchAll(harmony.Id);
    }
}
