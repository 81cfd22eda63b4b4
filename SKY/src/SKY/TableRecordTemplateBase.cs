/*
 * Loads every row of the SQLite table named after T into instances of T and keeps them in static
 * lists shared per type argument. The first lookup calls Load, which runs LoadTable through one
 * prototype instance. Each column is converted by Read into the public field of the same name.
 * Fields that point at records are held back until the whole table is stored, and are then
 * resolved through that record type's static Get, which loads its table on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 表记录: one record per row of the table named like T, public fields filled by column name.
    /// Text columns become strings, numbers, bools, enums, comma lists, Express (AttrValue.Read),
    /// TokenBase (TokenGame.Parse; a TokenBase[] splits on ';'), types with a static Parse(string) (AttrValue, UIPrice)
    /// and records of other tables by id,
    /// resolved once every row is read.
    /// </summary>
    public class TableRecordTemplateBase<T, K> where T : TableRecordTemplateBase<T, K>, new()
    {
        /// <summary>
        /// Rows in read order; each reload replaces the list.
        /// </summary>
        protected static List<T> _list;
        /// <summary>
        /// By id; when two rows share an id the later one wins here, while both stay in _list.
        /// </summary>
        protected static Dictionary<K, T> _dict;
        /// <summary>
        /// Made only to reach LoadTable; it is not a row.
        /// </summary>
        private static T _table;

        public K id { get; private set; }

        /// <summary>
        /// Reading this loads the table first.
        /// </summary>
        public static int childCount { get { Load(); return _list.Count; } }

        /// <summary>
        /// The index must be below childCount.
        /// </summary>
        public static T GetChild(int index) { Load(); return _list[index]; }

        public static TableRecordTemplateBase<T, K> Table()
        {
            if (_table == null) _table = new T();
            return _table;
        }

        protected static void Load()
        {
            // Loads only once; after that, only LoadTable with reload reads the table again.
            if (_dict == null) Table().LoadTable(false, null);
        }

        /// <summary>
        /// Reads every row; a loaded table is read again only with reload.
        /// </summary>
        public void LoadTable(bool reload, object param)
        {
            if (_dict != null && !reload) return;
            var list = new List<T>();
            var dict = new Dictionary<K, T>();
            // Runs parallel to texts: entry i pairs a record and field with the raw text in
            // texts[i].
            var links = new List<KeyValuePair<object, FieldInfo>>();
            var texts = new List<string>();
            var cmd = Singleton<SqliteDB>.Instance.db.CreateCommand();
            // Example: TableEffect reads table "TableEffect".
            cmd.CommandText = "SELECT * FROM " + typeof(T).Name;
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    T t = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // NULL becomes "", and numbers are written with the invariant culture so
                        // Read can parse them back.
                        string text = reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                        string column = reader.GetName(i);
                        if (column == "id")
                        {
                            t.id = (K)Convert.ChangeType(text, typeof(K), CultureInfo.InvariantCulture);
                            continue;
                        }
                        FieldInfo field = typeof(T).GetField(column);
                        // A column with no public field of the same name is ignored.
                        if (field == null) continue;
                        if (IsRecord(field.FieldType) || (IsList(field.FieldType) && IsRecord(ItemType(field.FieldType))))
                        {
                            // 其它表的记录, 读完再找
                            links.Add(new KeyValuePair<object, FieldInfo>(t, field));
                            texts.Add(text);
                        }
                        else
                        {
                            field.SetValue(t, Read(text, field.FieldType));
                        }
                    }
                    // Runs before record references are resolved, so those fields are still null
                    // here.
                    t.OnLoad();
                    list.Add(t);
                    dict[t.id] = t;
                }
            }
            // Published before links resolve, so a reference back into this same table finds the
            // new rows and does not start Load again.
            _list = list;
            _dict = dict;
            for (int i = 0; i < links.Count; i++)
            {
                FieldInfo field = links[i].Value;
                field.SetValue(links[i].Key, Read(texts[i], field.FieldType));
            }
        }

        /// <summary>
        /// After a row's columns are read.
        /// </summary>
        protected virtual void OnLoad()
        {
        }

        private static bool IsRecord(Type type)
        {
            // Walks up the bases: TableEffect to TableRecordTemplate<TableEffect, uint> to
            // TableRecordTemplateBase, which gives true.
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(TableRecordTemplateBase<,>)) return true;
            }
            return false;
        }

        private static bool IsList(Type type)
        {
            return type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static Type ItemType(Type type)
        {
            return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        }

        // 文本转成字段类型
        private static object Read(string text, Type type)
        {
            // Checks run in this order, so string, Express, tokens, lists and records are handled
            // before empty text falls back to a default.
            if (type == typeof(string)) return text;
            if (type == typeof(Express)) return AttrValue.Read(text);
            // Empty text gives null; any other text is parsed by TokenGame.
            if (typeof(TokenBase).IsAssignableFrom(type)) return text == "" ? null : TokenGame.I().Parse(text);
            if (IsList(type))
            {
                Type item = ItemType(type);
                // Token lists split on ';' outside parentheses: "a(1;2);b" gives "a(1;2)" and "b".
                // Other lists split on every ',', and empty text gives an empty list.
                string[] parts = item == typeof(TokenBase) ? ParseParam.Split(text, ';').ToArray() : text == "" ? new string[0] : text.Split(',');
                IList list = type.IsArray ? (IList)Array.CreateInstance(item, parts.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object v = Read(parts[i].Trim(), item);
                    // Arrays are sized beforehand and filled by index, while lists are appended.
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (IsRecord(type))
            {
                // The key type comes from the direct base class, for example uint for TableEffect.
                Type key = type.BaseType.GetGenericArguments()[1];
                if (text == "") return null;
                // FlattenHierarchy finds the static Get declared on the base template, and calling
                // it loads the referenced table if it is not loaded yet.
                return type.GetMethod("Get", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                    .Invoke(null, new object[] { Convert.ChangeType(text, key, CultureInfo.InvariantCulture) });
            }
            // Empty text gives 0, false or the zero enum value for value types, and null
            // otherwise.
            if (text == "") return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum) return Enum.Parse(type, text);
            // Only "1" or "true" in any case is true; "0" or "yes" is false.
            if (type == typeof(bool)) return text == "1" || text.ToLower() == "true";
            // Example: "0.5" into a float field gives 0.5 under the invariant culture.
            if (type.IsPrimitive) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            // A type with no public static Parse(string) gets null.
            return parse == null ? null : parse.Invoke(null, new object[] { text });
        }
    }
}
