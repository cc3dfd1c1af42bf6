using System.Globalization;

namespace Valbezo
{
    /// <summary>
    /// Typed reads of the build config's variables.
    /// </summary>
    public class BuildConfigVariables
    {
        private BuildConfigVariables() {}

        private static BuildConfigVariables _instance = null;
        public static BuildConfigVariables Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BuildConfigVariables();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The default when the key is absent or not a number.
        /// </summary>
        public float GetVariableAsFloat(string key, float defaultValue)
        {
            float value;
            string text = PlatformBridge.Instance.GetBuildConfigVariable(key);
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
