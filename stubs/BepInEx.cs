// Stand-in for BepInEx 6 (IL2CPP): the plugin attribute, its base class, a logger that prints,
// and a config that is a real file in BepInEx's plain form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }

        /// <summary>
        /// The version is ignored here, unlike BepInEx, which parses it.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
        }
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        public ManualLogSource Log { get; }
        public ConfigFile Config { get; }

        protected BasePlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            Log = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", info.GUID + ".cfg"));
        }

        public abstract void Load();

        public T AddComponent<T>() where T : Component => new GameObject().AddComponent<T>();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string source;

        public ManualLogSource(string source) => this.source = source;

        /// <summary>
        /// Prints to the console here, unlike BepInEx, which hands the line to its log listeners.
        /// </summary>
        public void LogInfo(object data) => Console.WriteLine($"[Info: {source}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntryBase
    {
        internal string section, key, description;
        internal object value;
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        internal ConfigFile file;

        public T Value
        {
            get => (T)value;
            set { this.value = value; file.Save(); }
        }
    }

    public class ConfigFile
    {
        // What the file held when it was opened, as "Section.Key" to its text.
        private readonly Dictionary<string, string> held = new();
        private readonly List<ConfigEntryBase> entries = new();

        public string ConfigFilePath { get; }

        public ConfigFile(string path)
        {
            ConfigFilePath = path;
            if (!File.Exists(path)) return;
            var section = "";
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                var equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = line[1..^1];
                else if (!line.StartsWith("#") && equals > 0) held[section + "." + line[..equals].Trim()] = line[(equals + 1)..].Trim();
            }
        }

        /// <summary>Takes the value the file holds, else the default, and writes the file.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T> { file = this, section = section, key = key, description = description, value = defaultValue };
            if (held.TryGetValue(section + "." + key, out var text))
            {
                // A value that doesn't read as T leaves the default.
                try { entry.value = typeof(T).IsEnum ? Enum.Parse(typeof(T), text, true) : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture); }
                catch { }
            }
            // Binding the same section and key twice adds a second entry here, while BepInEx
            // returns the first.
            entries.Add(entry);
            Save();
            return entry;
        }

        /// <summary>
        /// Values read from the file but never bound are left out of the saved file here, while
        /// BepInEx keeps them.
        /// </summary>
        internal void Save()
        {
            var text = new StringBuilder();
            string section = null;
            foreach (var e in entries)
            {
                if (e.section != section) text.Append($"[{section = e.section}]\n\n");
                text.Append($"## {e.description}\n{e.key} = {Convert.ToString(e.value, CultureInfo.InvariantCulture)}\n\n");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
            File.WriteAllText(ConfigFilePath, text.ToString());
        }
    }
}
