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
    /// settings.json beside the program. It is read once, at the first setting asked for.
    /// </summary>
    public static class ConfigFileWrapper
    {
        /// <summary>
        /// Name of the environment variable that can point at the settings file.
        /// </summary>
        public const string SettingsFileEnvironmentVariable = "PROJECTLIBRARIES_SETTINGS";

        private static readonly Lazy<Dictionary<string, string>> settings = new Lazy<Dictionary<string, string>>(Load);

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
            string value;
            return settings.Value.TryGetValue(key, out value) ? value : null;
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
        /// Parses the file; a missing, unreadable or malformed file leaves no settings.
        /// </summary>
        private static Dictionary<string, string> Load()
        {
            var read = new Dictionary<string, string>();
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(GivePath()));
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
            return read;
        }
    }
}
