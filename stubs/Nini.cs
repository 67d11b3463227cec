// Replacement for Nini (Nini.Config), which no registry serves here: an INI file of [sections] and
// key = value lines, read and written for real, with only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Nini.Config
{
    public class IniConfigSource
    {
        public ConfigCollection Configs { get; } = new ConfigCollection();

        public IniConfigSource()
        {
        }

        public IniConfigSource(string fileName)
        {
            IniConfig current = null;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    current = Configs[name] ?? Configs.Add(name);
                    continue;
                }

                int equals = line.IndexOf('=');
                if (current == null || equals < 0)
                {
                    throw new FormatException("Invalid line in " + fileName + ": " + raw);
                }

                current.Set(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
            }
        }

        /// <summary>
        /// Writes only sections and their keys, so comment and blank lines skipped while reading
        /// are lost on save, unlike Nini, whose saved document keeps the comments it read.
        /// </summary>
        public void Save(string fileName)
        {
            using (var writer = new StreamWriter(fileName))
            {
                foreach (IniConfig config in Configs)
                {
                    writer.WriteLine("[" + config.Name + "]");
                    foreach (string key in config.GetKeys())
                    {
                        writer.WriteLine(key + " = " + config.Get(key));
                    }

                    writer.WriteLine();
                }
            }
        }
    }

    public class ConfigCollection : List<IniConfig>
    {
        /// <summary>The section of that name, or null.</summary>
        public IniConfig this[string name] => this.FirstOrDefault(c => c.Name == name);

        public IniConfig Add(string name)
        {
            var config = new IniConfig(name);
            Add(config);
            return config;
        }
    }

    /// <summary>One section; keys keep the order they were first set in.</summary>
    public class IniConfig
    {
        private readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

        public IniConfig(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string[] GetKeys() => values.Select(v => v.Key).ToArray();

        public string Get(string key) => values.FirstOrDefault(v => v.Key == key).Value;

        public string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;

        public int GetInt(string key, int defaultValue)
        {
            string value = Get(key);
            return value == null ? defaultValue : int.Parse(value);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            string value = Get(key);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public void Set(string key, object value)
        {
            int index = values.FindIndex(v => v.Key == key);
            var pair = new KeyValuePair<string, string>(key, Convert.ToString(value));
            if (index < 0)
            {
                values.Add(pair);
            }
            else
            {
                values[index] = pair;
            }
        }
    }
}
