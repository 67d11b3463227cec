/*
 * Reads and writes typed settings in settings.ini beside the executing assembly, creating an empty
 * file if none exists. Getters return the caller's default when the section is missing or any read
 * error occurs. Setters add a missing section but change values in memory only, and SaveConfig
 * writes them to the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Nini.Config;
using Travelport.Smartpoint.Helpers.UI;

namespace MelraTec.Services
{
    public class ConfigFileService
    {

        private string ConfigFileName { get; set; }
        public IniConfigSource IniConfigSource { get; set; }

        public ConfigFileService()
        {
            try
            {
                // Location is the assembly's file path, so the ini file sits in the same folder.
                var binDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                ConfigFileName = Path.Combine(binDir, "settings.ini");

                if (!File.Exists(ConfigFileName))
                {
                    IniConfigSource = new IniConfigSource();
                    // Saving the empty source creates the missing file at once.
                    SaveConfig();
                }
                else
                {
                    IniConfigSource = new IniConfigSource(ConfigFileName);
                }
            }
            catch (Exception ex)
            {
                // After this message, IniConfigSource may still be null. Getters then return their
                // defaults, and setters and SaveConfig throw.
                UIHelper.Instance.ShowMessageBox("Configuration file error: " + ex.Message);
            }
        }


        public void SaveConfig()
        {
            try
            {
                IniConfigSource.Save(ConfigFileName);
            }
            catch (Exception)
            {
                throw;
            }                        
        }

        /// <summary>
        /// The three overloads differ only in the type of the default, so the default chooses the
        /// overload. A call with only section and key would match all three and does not compile.
        /// </summary>
        public string GetConfigItem(string section, string key, string defaultValue = "")
        {
            try
            {
                if (IniConfigSource.Configs[section] == null)
                {
                    return defaultValue;
                }
                
                // GetString returns defaultValue when the key is absent from an existing section.
                return IniConfigSource.Configs[section].GetString(key, defaultValue);
            }
            catch (Exception)
            {
                return defaultValue;
            }                        
        }
        public int GetConfigItem(string section, string key, int defaultValue = 0)
        {
            try
            {
                if (IniConfigSource.Configs[section] == null)
                {
                    return defaultValue;
                }
                
                return IniConfigSource.Configs[section].GetInt(key, defaultValue);
            }
            catch (Exception)
            {
                return defaultValue;
            }                        
        }
        public bool GetConfigItem(string section, string key, bool defaultValue = false)
        {
            try
            {
                if (IniConfigSource.Configs[section] == null)
                {
                    return defaultValue;
                }
                
                return IniConfigSource.Configs[section].GetBoolean(key, defaultValue);
            }
            catch (Exception)
            {
                return defaultValue;
            }                        
        }



        public void SetConfigItem(string section, string key, string value)
        {
            try
            {
                if (IniConfigSource.Configs[section] == null)
                {
                    IniConfigSource.Configs.Add(section);
                }
                // The value is not persisted until SaveConfig is called.
                IniConfigSource.Configs[section].Set(key, value);
            }
            catch 
            {
                throw;
            }
        }
        public void SetConfigItem(string section, string key, bool value)
        {
            try
            {
                if (IniConfigSource.Configs[section] == null)
                {
                    IniConfigSource.Configs.Add(section);
                }
                IniConfigSource.Configs[section].Set(key, value);
            }
            catch
            {
                throw;
            }
        }
        public void SetConfigItem(string section, string key, int value)
        {
            try
            {
                if (IniConfigSource.Configs[section] == null)
                {
                    IniConfigSource.Configs.Add(section);
                }
                IniConfigSource.Configs[section].Set(key, value);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null for a missing section and an empty dictionary for a section without keys.
        /// Values are whatever Get returns for each key.
        /// </summary>
        public Dictionary<string, object> GetConfigData(string Section)
        {
            try
            {
                var data = new Dictionary<string, object>();

                if (IniConfigSource.Configs[Section] == null)
                {
                    return null;
                }

                foreach (var key in IniConfigSource.Configs[Section].GetKeys())
                {
                    data.Add(key, IniConfigSource.Configs[Section].Get(key));
                }
                return data;
            }
            catch 
            {
                throw;
            }
        }
    }
}
