using System.Collections.Generic;

namespace Valbezo.Utils
{
    /// <summary>
    /// Reads the build configuration variables from their XML file.
    /// </summary>
    public class SimpleBuildConfigXmlParser
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        List<string> _enabledPlugins = new List<string>();

        // <BuildConfig><Variable name="" value=""/><Plugin name="" enabled="true"/></BuildConfig>
        public SimpleBuildConfigXmlParser(string xmlText)
        {
            XMLElement root = XMLElement.Parse(xmlText);
            foreach (XMLElement variable in root.GetChildren("Variable"))
            {
                _variables[variable.GetAttribute("name")] = variable.GetAttribute("value");
            }
            foreach (XMLElement plugin in root.GetChildren("Plugin"))
            {
                if (plugin.GetAttribute("enabled") == "true")
                {
                    _enabledPlugins.Add(plugin.GetAttribute("name"));
                }
            }
        }

        public bool Contains(string variableName)
        {
            return _variables.ContainsKey(variableName);
        }

        /// <summary>
        /// The variable's value, or null when the file has none of that name.
        /// </summary>
        public string Get(string variableName)
        {
            string variableValue;
            _variables.TryGetValue(variableName, out variableValue);
            return variableValue;
        }

        public bool IsPluginEnabled(string sPluginName)
        {
            return _enabledPlugins.Contains(sPluginName);
        }
    }
}
