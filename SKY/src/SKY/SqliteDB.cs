using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SKY
{
    /// <summary>
    /// 游戏数据库, 在存档目录里; 没有时从 Resources/game.sql 建出
    /// </summary>
    public class SqliteDB
    {
        private SqliteConnection _db;

        /// <summary>
        /// The open connection the tables read and write through.
        /// </summary>
        public SqliteConnection db { get { return _db; } }

        /// <summary>
        /// Opens path in UserSave.folder. With isCreate a missing file is built from game.sql.
        /// </summary>
        public void Load(string path, bool isCreate)
        {
            if (_db != null) _db.Close();
            Directory.CreateDirectory(UserSave.folder);
            string file = Path.Combine(UserSave.folder, path);
            bool isNew = !File.Exists(file);
            _db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
            _db.Open();
            if (isNew && isCreate)
            {
                var cmd = _db.CreateCommand();
                cmd.CommandText = ((TextAsset)Resources.Load("game")).text;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
