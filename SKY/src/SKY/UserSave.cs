/*
 * The player's save: a static UserSave reading and writing save.ini in folder through Config's
 * sections. I() builds the instance again whenever folder points somewhere new. Each Write
 * rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SKY
{
    // 玩家存档: 存档目录下的 INI 文件 save.ini, 每次写入都存盘
    public class UserSave : Config
    {
        // 存档目录, 由宿主设置
        public static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sky");
        static UserSave _save;
        string _path;

        public static new UserSave I()
        {
            // 换了存档目录就重新读
            string path = Path.Combine(folder, "save.ini");
            // After folder changes the path differs, so a new save is read and the old values are
            // dropped.
            if (_save == null || _save._path != path)
            {
                _save = new UserSave();
                _save._path = path;
                // With no file yet, the save starts empty.
                if (File.Exists(path)) _save.Parse(File.ReadAllText(path));
            }
            return _save;
        }

        public void Write(string section, string key, string value)
        {
            Dictionary<string, string> keys;
            if (!_sections.TryGetValue(section, out keys)) _sections[section] = keys = new Dictionary<string, string>();
            keys[key] = value;

            StringBuilder sb = new StringBuilder();
            // Sections and keys are written in dictionary order.
            foreach (var s in _sections)
            {
                sb.Append('[').Append(s.Key).Append("]\n");
                foreach (var k in s.Value) sb.Append(k.Key).Append('=').Append(k.Value).Append('\n');
            }
            // Creates the folder if it is missing, so the first write succeeds.
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, sb.ToString());
        }
    }
}
