// Stand-in for BepInEx, the mod loader: the attributes and plugin base class the plugin uses.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        public BepInDependency(string guid, DependencyFlags flags = DependencyFlags.HardDependency) { }
    }

    public class PluginInfo
    {
        public string Location { get; set; }
    }

    public class ManualLogSource
    {
        /// <summary>
        /// Messages go straight to the console with a level prefix, which lets the tests capture
        /// them; BepInEx routes them through its log listeners instead.
        /// </summary>
        public void LogInfo(object data) { Console.WriteLine("[Info] " + data); }
        public void LogWarning(object data) { Console.WriteLine("[Warning] " + data); }
        public void LogError(object data) { Console.WriteLine("[Error] " + data); }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            Info = new PluginInfo { Location = GetType().Assembly.Location };
        }

        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; } = new ManualLogSource();
    }
}
