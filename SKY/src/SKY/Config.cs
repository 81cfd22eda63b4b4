/*
 * Keeps a single INI configuration parsed from a text asset into a dictionary of sections, each a
 * dictionary of keys to values, and Read looks a key up by section.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SKY
{
    // INI 配置: Resources 下的 config.ini, [段] 下一行一个 键=值, ; 或 # 开头为注释
    public class Config
    {
        static Config _config;
        protected Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>();

        public static Config I()
        {
            // 还没读到配置时下次再读
            if (_config == null || _config._sections.Count == 0)
            {
                _config = new Config();
                TextAsset text = Resources.Load("config") as TextAsset;
                if (text != null) _config.Parse(text.text);
            }
            return _config;
        }

        // 没有这个键时给 def
        public string Read(string section, string key, string def = null)
        {
            Dictionary<string, string> keys;
            string value;
            // A missing section or key both fall back to def.
            if (_sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value)) return value;
            return def;
        }

        protected void Parse(string text)
        {
            Dictionary<string, string> keys = null;
            // Trim drops the '\r' of CRLF lines as well as spaces.
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#') continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    // A repeated section header adds into the same dictionary.
                    if (!_sections.TryGetValue(name, out keys)) _sections[name] = keys = new Dictionary<string, string>();
                }
                else if (keys != null && line.IndexOf('=') > 0)
                {
                    int i = line.IndexOf('=');
                    // Split at the first '=', so "a = b=c" stores key "a" with value "b=c"; a
                    // repeated key overwrites.
                    keys[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
        }
    }
}
