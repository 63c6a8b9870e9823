using System;
using System.Collections.Generic;
using System.Configuration;

namespace Zennenex.Utility
{
    /// <summary>
    /// Contains various static methods to read values from configuration files.
    /// </summary>
    public static class ConfigFileUtility
    {
        /// <summary>
        /// Gets value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value is desired.</param>
        /// <returns>value asscociated with the specified key or null, if the key is invalid.</returns>
        private static string GetValue(string key)
        {
            // This opens the running executable's own config file on every call instead of reading
            // the cached ConfigurationManager.AppSettings.
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            try
            {
                // The indexer yields null for a missing key, so .Value throws and the catch below
                // turns that into null. A key that is present with an empty value returns an empty
                // string, not null.
                return configuration.AppSettings.Settings[key].Value;
            }
            catch (NullReferenceException)
            {
                return null;//invalid key
            }
        }

        /// <summary>
        /// Gets value in specified config file which is associated with the specified key.
        /// </summary>
        /// <param name="configFilePath">Full path of the desired config file. it must be in full format e.g:d:\x.config.</param>
        /// <param name="key">The key whose value is desired.</param>
        /// <returns>value asscociated with the specified key or null,if the key is invalid or the config file doesn't exists</returns>
        ///  <remarks>config file path must be in full format e.g:d:\x.config.</remarks>
        private static string GetValue(string configFilePath, string key)
        {
            // OpenExeConfiguration(string) appends ".config" to the path it is given, so the
            // extension is stripped first. For example, d:\x.config becomes d:\x, which is then
            // opened as d:\x.config.
            configFilePath = configFilePath.ToLower().Replace(".config", "");//if config extention has added, delete it.remove
            Configuration configuration;
            try
            {
                // Any failure while opening the file is reported as null, so the public getters
                // fall back to their default.
                configuration = ConfigurationManager.OpenExeConfiguration(configFilePath);
            }
            catch
            {
                return null;
            }

            string result;
            try
            {
                // A missing key throws here and ends up as null.
                result = configuration.AppSettings.Settings[key].Value;
            }
            catch (NullReferenceException)
            {
                result = null;//invalid key
            }
            return result;
        }



        /// <summary>
        /// Gets string value from web config file for specified key
        /// </summary>
        /// <param name="key">The key whose value is desired</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty.</returns>
        public static string GetStringValue(string key, string defaultValue)
        {
            // Only null falls back to defaultValue. An empty string read from the file is returned
            // as is.
            string value = GetValue(key);
            if (value == null)
                return defaultValue;
            return value;
        }

        /// <summary>
        /// Gets string value from specified configuration file for specified key.
        /// </summary>
        /// <param name="configFilePath">Full path of the desired config file.it must be in full format e.g:d:\x.config or d:\x</param>
        /// <param name="key">The key whose value is desired.</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static string GetStringValue(string configFilePath, string key, string defaultValue)
        {
            // Only null falls back to defaultValue. An empty string read from the file is returned
            // as is.
            string value = GetValue(configFilePath, key);
            if (value == null)
                return defaultValue;
            return value;
        }

        /// <summary>
        /// Gets boolean value from web config file for specified key.
        /// </summary>
        /// <param name="key">The key whose value is desired</param>
        /// <param name="defaultValue">The default value for specified key.</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static bool GetBoolValue(string key, bool defaultValue)
        {
            string value = GetValue(key);
            if (value == null)
                return defaultValue;
            // The match ignores case, so "True" and "FALSE" are accepted. Anything else, such as
            // "1", "yes", an empty value or a value with surrounding spaces, gives defaultValue.
            if (value.ToLower().Equals("true"))
                return true;
            if (value.ToLower().Equals("false"))
                return false;
            return defaultValue;//invalid value
        }

        /// <summary>
        /// Gets boolean value from specified config file for specified key.
        /// </summary>
        /// <param name="configFilePath">Full path of the desired config file.it must be in full format e.g:d:\x.config or d:\x</param>
        /// <param name="key">The key whose value is desired.</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static bool GetBoolValue(string configFilePath, string key, bool defaultValue)
        {
            string value = GetValue(configFilePath, key);
            if (value == null)
                return defaultValue;
            // The match ignores case. Any text other than true or false gives defaultValue.
            if (value.ToLower().Equals("true"))
                return true;
            if (value.ToLower().Equals("false"))
                return false;
            return defaultValue;//invalid value
        }

        /// <summary>
        /// Gets int value from web config file for specified key
        /// </summary>
        /// <param name="key">The key whose value is desired.</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static int GetIntValue(string key, int defaultValue)
        {
            string value = GetValue(key);
            if (value == null)
                return defaultValue;
            try
            {
                // An empty value, non-numeric text or an out-of-range number such as "3000000000"
                // makes int.Parse throw, and the catch turns that into defaultValue.
                return int.Parse(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets int value from specified config file for specified key.
        /// </summary>
        /// <param name="configFilePath">Full path of the desired config file.it must be in full format e.g:d:\x.config or d:\x</param>
        /// <param name="key">The key whose value is desired.</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static int GetIntValue(string configFilePath, string key, int defaultValue)
        {
            string value = GetValue(configFilePath, key);
            if (value == null)
                return defaultValue;
            try
            {
                // An empty value, non-numeric text or a value outside the int range gives
                // defaultValue.
                return int.Parse(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets float value from web config file for specified key.
        /// </summary>
        /// <param name="key">The key whose value is desired</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static float GetFloatValue(string key, float defaultValue)
        {
            string value = GetValue(key);
            if (value == null)
                return defaultValue;
            try
            {
                // float.Parse follows the current thread culture, so the decimal separator in the
                // file has to match that culture.
                return float.Parse(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets float value from specified config file for specified key.
        /// </summary>
        /// <param name="configFilePath">Full path of the desired config file.it must be in full format e.g:d:\x.config or d:\x</param>
        /// <param name="key">The key whose value is desired.</param>
        /// <param name="defaultValue">The default value for specified key</param>
        /// <returns>Associated value for the specified key.It returns "defaultValue" parameter if the key is invalid or corresponding value in file is empty</returns>
        public static float GetFloatValue(string configFilePath, string key, float defaultValue)
        {
            string value = GetValue(configFilePath, key);
            if (value == null)
                return defaultValue;
            try
            {
                // Parsing follows the current thread culture. Any parse failure gives
                // defaultValue.
                return float.Parse(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Saves specified string value to current web configuration file using specified key.(Current web configuration file means the web config file of current executing assembly which calls this function).
        /// </summary>
        /// <param name="key">The key whose value is set</param>
        /// <param name="value">The value to be set for specified key</param>
        public static void SetValue(string key, string value)
        {
            // This has no try block, so failures while opening or saving propagate to the caller.
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Remove comes before Add because Add on an existing key appends to the old value,
            // joined by a comma, instead of replacing it.
            configuration.AppSettings.Settings.Remove(key);
            configuration.AppSettings.Settings.Add(key, value);
            // Modified mode writes back only the properties that changed.
            configuration.Save(ConfigurationSaveMode.Modified);
            // Later reads through ConfigurationManager.AppSettings would otherwise keep returning
            // the cached value.
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Saves specified string value to specified configuration file
        /// </summary>
        /// <param name="configFilePath">Full path of desired config file.It must be in full format e.g:d:\x.config or d:\x</param>
        /// <param name="key">The key whose value is set.</param>
        /// <param name="value">The value to be set for specified key</param>
        /// <returns>true if successful,false if config file not found</returns>
        public static bool SetValue(string configFilePath, string key, string value)
        {
            // The extension is stripped because OpenExeConfiguration appends ".config" itself.
            // Unlike the getter, the rest of the path keeps its case.
            configFilePath = System.Text.RegularExpressions.Regex.Replace(configFilePath, @"\.config", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);//if config extention has added, delete it.remove

            Configuration configuration;
            try
            {
                configuration = ConfigurationManager.OpenExeConfiguration(configFilePath);
            }
            catch
            {
                // A file that cannot be opened gives false.
                return false;
            }
            try
            {
                configuration.AppSettings.Settings.Remove(key);
                configuration.AppSettings.Settings.Add(key, value);
                configuration.Save(ConfigurationSaveMode.Modified);
                // This refreshes the running application's cached appSettings, whichever file was
                // written.
                ConfigurationManager.RefreshSection("appSettings");
                return true;
            }
            catch
            {
                // A failure to save, for example a read-only or locked file, also gives false, not
                // only a missing file.
                return false;
            }
        }
    }
}
