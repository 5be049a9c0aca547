// Stand-in for ScriptHookVDotNet v2's ScriptSettings, written from the script's calls: not the real
// library. A plain ini file of [SECTION] and KEY=value lines; names match whatever their case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GTA
{
    public sealed class ScriptSettings
    {
        readonly string path;
        readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        ScriptSettings(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The script names its file with Windows separators; they become this system's.
        /// </summary>
        public static ScriptSettings Load(string filename)
        {
            ScriptSettings settings = new ScriptSettings(filename.Replace('\\', Path.DirectorySeparatorChar));
            if (File.Exists(settings.path))
            {
                Dictionary<string, string> section = settings.Section("");
                foreach (string raw in File.ReadAllLines(settings.path))
                {
                    string line = raw.Trim();
                    int equals = line.IndexOf('=');
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = settings.Section(line.Substring(1, line.Length - 2).Trim());
                    }
                    else if (equals > 0)
                    {
                        section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
            }
            return settings;
        }

        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            Dictionary<string, string> keys;
            string value;
            if (!sections.TryGetValue(section, out keys) || !keys.TryGetValue(name, out value))
            {
                return defaultvalue;
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultvalue;
            }
        }

        public void SetValue<T>(string section, string name, T value)
        {
            Section(section)[name] = value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public bool Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
            {
                if (section.Key.Length > 0)
                {
                    text.AppendLine("[" + section.Key + "]");
                }
                foreach (KeyValuePair<string, string> key in section.Value)
                {
                    text.AppendLine(key.Key + "=" + key.Value);
                }
            }
            // If the write fails, File.WriteAllText throws here, whereas the library's Save
            // reports a failed write by returning false.
            File.WriteAllText(path, text.ToString());
            return true;
        }

        Dictionary<string, string> Section(string name)
        {
            Dictionary<string, string> keys;
            if (!sections.TryGetValue(name, out keys))
            {
                keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                sections[name] = keys;
            }
            return keys;
        }
    }
}
