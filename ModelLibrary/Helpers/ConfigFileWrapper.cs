using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ModelLibrary.Helpers
{
    /// <summary>
    /// Reads the host program's settings. They are kept in a JSON file holding one flat object,
    /// e.g. { "ShowMemoryConsumption": "false", "HeavyDataTrace": "false", "ServerName": "..." }.
    /// The file is the one named by the environment variable PROJECTLIBRARIES_SETTINGS, otherwise
    /// settings.json beside the program. The file is read again when it changes.
    /// </summary>
    public static class ConfigFileWrapper
    {
        /// <summary>
        /// Name of the environment variable that can point at the settings file.
        /// </summary>
        public const string SettingsFileEnvironmentVariable = "PROJECTLIBRARIES_SETTINGS";

        private static readonly object settingsLock = new object();
        private static string loadedPath;
        private static DateTime loadedWriteTime;
        private static Dictionary<string, string> settings = new Dictionary<string, string>();

        /// <summary>
        /// Returns the setting's value as text (true/false and numbers as written in the file), or
        /// null when the key, the file or a readable file is missing.
        /// </summary>
        public static string ReadSetting(string key)
        {
            if (key == null)
            {
                return null;
            }

            lock (settingsLock)
            {
                Load();
                string value;
                return settings.TryGetValue(key, out value) ? value : null;
            }
        }

        private static string GivePath()
        {
            string fromEnvironment = Environment.GetEnvironmentVariable(SettingsFileEnvironmentVariable);
            if (!string.IsNullOrEmpty(fromEnvironment))
            {
                return fromEnvironment;
            }
            return Path.Combine(AppContext.BaseDirectory, "settings.json");
        }

        /// <summary>
        /// Parses the file when it is not loaded yet or has been written since; an unreadable or
        /// malformed file leaves no settings.
        /// </summary>
        private static void Load()
        {
            string path = GivePath();
            if (!File.Exists(path))
            {
                settings = new Dictionary<string, string>();
                loadedPath = null;
                return;
            }

            DateTime writeTime = File.GetLastWriteTimeUtc(path);
            if (path == loadedPath && writeTime == loadedWriteTime)
            {
                return;
            }

            var read = new Dictionary<string, string>();
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(path));
                foreach (var property in root.Properties())
                {
                    JToken token = property.Value;
                    if (token.Type == JTokenType.Null)
                    {
                        continue;
                    }
                    read[property.Name] = token.Type == JTokenType.String
                        ? (string)token
                        : token.ToString(Newtonsoft.Json.Formatting.None);
                }
            }
            catch (Exception)
            {
                read.Clear();
            }
            settings = read;
            loadedPath = path;
            loadedWriteTime = writeTime;
        }
    }
}
