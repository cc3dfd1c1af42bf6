using System;
using System.Collections.Generic;
using System.IO;

namespace Valbezo
{
    /// <summary>
    /// What the platform tells the game: the key=value lines of the build config that ships beside it.
    /// </summary>
    public class PlatformBridge
    {
        private const string BUILDCONFIG_FILE = "BuildConfig.txt";

        private Dictionary<string, string> _buildConfigVariables = new Dictionary<string, string>();

        private PlatformBridge()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, BUILDCONFIG_FILE)))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    _buildConfigVariables[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }

        private static PlatformBridge _instance = null;
        public static PlatformBridge Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlatformBridge();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Null when the build config does not hold the key.
        /// </summary>
        public string GetBuildConfigVariable(string key)
        {
            string value;
            return _buildConfigVariables.TryGetValue(key, out value) ? value : null;
        }

        public bool IsPluginEnabled(string pluginId)
        {
            return GetBuildConfigVariable(pluginId) == "true";
        }
    }
}
