using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 特效表. text holds lines "键=值" joined by '&amp;':
    ///   prefab=effect/hit   the prefab under Resources that is shown (none: a bare object)
    ///   time=0.5            seconds it lasts unless looped
    ///   param=跟随          a comma list; param[0] 跟随 makes MonsterObj.EffectOnce follow the
    ///                       monster, anything else places it once
    /// </summary>
    public class TableEffect : SKY.TableRecordTemplate<SKY.TableEffect, uint>
    {
        public string name;
        public string text;
        public string[] param { get { return Line("param").Split(','); } }
        public float time { get { return StringTool.ToFloat(Line("time"), 0); } }
        public string prefab { get { return Line("prefab"); } }

        // 值, 没有这行时为 ""
        private string Line(string key)
        {
            foreach (string line in text.Split('&'))
            {
                int i = line.IndexOf('=');
                if (i > 0 && line.Substring(0, i).Trim() == key) return line.Substring(i + 1).Trim();
            }
            return "";
        }

        /// <summary>
        /// Inserts the row, or replaces the one with this id.
        /// </summary>
        public static void Save(uint id, string name, string text)
        {
            var cmd = Singleton<SqliteDB>.Instance.db.CreateCommand();
            cmd.CommandText = "INSERT OR REPLACE INTO TableEffect (id, name, text) VALUES ($id, $name, $text)";
            cmd.Parameters.AddWithValue("$id", id);
            cmd.Parameters.AddWithValue("$name", name);
            cmd.Parameters.AddWithValue("$text", text);
            cmd.ExecuteNonQuery();
        }
    }
}
