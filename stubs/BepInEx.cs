// Stand-in for BepInEx, the plug-in loader: only the members that the plug-in and the example call.
// The config file is read and written for real; loading plug-ins is the host's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }

        /// <summary>
        /// Version is dropped in this stub; the real attribute parses it and exposes it as a
        /// Version property.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }

        /// <summary>
        /// Both arguments are ignored in this stub; the real attribute keeps DependencyGUID and
        /// Flags, which the loader reads to skip a plug-in whose hard dependency is missing.
        /// </summary>
        public BepInDependency(string DependencyGUID, DependencyFlags Flags)
        {
        }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; set; }
        public string Location { get; set; }
    }

    /// <summary>
    /// Reads its own type's BepInPlugin attribute, as the loader does, to set Info, Logger and Config.
    /// </summary>
    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            var metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Info = new PluginInfo { Metadata = metadata, Location = GetType().Assembly.Location };
            Logger = new ManualLogSource(metadata.Name);
            // Relative to the working directory here; real BepInEx uses its own config folder,
            // Paths.ConfigPath.
            Config = new ConfigFile(Path.Combine("BepInEx", "config", metadata.GUID + ".cfg"));
        }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        /// <summary>GUID to plug-in, filled by the host.</summary>
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
        public void LogError(object data) => Console.WriteLine($"[Error  :{sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public record ConfigDefinition(string Section, string Key);

    /// <summary>
    /// An ini-style file: [Section] lines, "## description" comments and "Key = value" lines, with
    /// values in the invariant culture.
    /// </summary>
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<ConfigDefinition, string> values = new Dictionary<ConfigDefinition, string>();
        private readonly Dictionary<ConfigDefinition, string> descriptions = new Dictionary<ConfigDefinition, string>();

        public ConfigFile(string path)
        {
            this.path = Path.GetFullPath(path);
            if (!File.Exists(this.path)) return;
            string section = "";
            foreach (var line in File.ReadAllLines(this.path).Select(l => l.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith("#") && line.Contains('='))
                {
                    int split = line.IndexOf('=');
                    values[new ConfigDefinition(section, line.Substring(0, split).Trim())] = line.Substring(split + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var definition = new ConfigDefinition(section, key);
            descriptions[definition] = description;
            if (values.TryGetValue(definition, out var text))
                return new ConfigEntry<T>(this, definition, (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture));
            Set(definition, defaultValue);
            return new ConfigEntry<T>(this, definition, defaultValue);
        }

        internal void Set(ConfigDefinition definition, object value)
        {
            values[definition] = Convert.ToString(value, CultureInfo.InvariantCulture);
            var lines = new List<string>();
            foreach (var group in values.GroupBy(v => v.Key.Section))
            {
                lines.Add($"[{group.Key}]");
                foreach (var entry in group)
                {
                    lines.Add("");
                    if (descriptions.TryGetValue(entry.Key, out var description)) lines.Add("## " + description);
                    // Only a ## description line comes before each value here; real BepInEx also
                    // writes # Setting type and # Default value lines.
                    lines.Add($"{entry.Key.Key} = {entry.Value}");
                }
                lines.Add("");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }
    }

    public class ConfigEntry<T>
    {
        private readonly ConfigFile file;
        private T value;

        public ConfigDefinition Definition { get; }

        internal ConfigEntry(ConfigFile file, ConfigDefinition definition, T value)
        {
            this.file = file;
            Definition = definition;
            this.value = value;
        }

        /// <summary>Setting the value saves the file.</summary>
        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                // No SettingChanged event is raised in this stub, unlike the real ConfigEntry.
                file.Set(Definition, value);
            }
        }
    }
}
