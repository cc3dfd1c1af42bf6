using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Valbezo
{
    /// <summary>
    /// The user save: values stored by part and key, written to a file under the application's data folder on
    /// each change, and read from it on first use.
    /// </summary>
    public class UserSettingsSystem
    {
        private static UserSettingsSystem _currentSave = null;

        private Dictionary<string, string> _storedValues = new Dictionary<string, string>();

        private UserSettingsSystem()
        {
            if (File.Exists(SaveFilePath))
            {
                _storedValues = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(SaveFilePath));
            }
        }

        public static string SaveFilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "UserSettings.json"); }
        }

        public static UserSettingsSystem CurrentSave
        {
            get
            {
                if (_currentSave == null)
                {
                    Load();
                }
                return _currentSave;
            }
        }

        /// <summary>
        /// Reads the save from its file.
        /// </summary>
        public static void Load()
        {
            _currentSave = new UserSettingsSystem();
        }

        public void SetStoredValue(EEnvDict dict, string key, int value)
        {
            SetStoredValue(dict, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetStoredValue(EEnvDict dict, string key, string value)
        {
            _storedValues[dict + "." + key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SaveFilePath, JsonSerializer.Serialize(_storedValues, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// The default when the key is absent or does not hold a whole number.
        /// </summary>
        public int GetStoredInt(EEnvDict dict, string key, int defaultValue)
        {
            string text;
            int value;
            return _storedValues.TryGetValue(dict + "." + key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
