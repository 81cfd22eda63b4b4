/*
 * Holds flying-level table rows and looks up team rows in the TableFlyTeam SQLite table. GetTeam
 * runs a parameterized query on the shared SqliteDB connection. It reads only the first matching
 * row and turns the row and col text columns into expressions with AttrValue.Read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 飞行关卡表: array 为依次出现的队 (一行一个队名), 队在 TableFlyTeam 表: name 为道具, row 行数, col 每行个数
/// </summary>
public class TableFly : SKY.TableRecordTemplate<TableFly, string>
{
    // 没有这个队时为 null
    public static TableFly.Team GetTeam(string name)
    {
        var cmd = Singleton<SqliteDB>.Instance.db.CreateCommand();
        cmd.CommandText = "SELECT name, row, col FROM TableFlyTeam WHERE id = $id";
        // The given name is bound to $id, so it is matched against the id column, not the name
        // column. Binding it as a parameter keeps the text out of the SQL string.
        cmd.Parameters.AddWithValue("$id", name);
        using (var reader = cmd.ExecuteReader())
        {
            if (!reader.Read()) return null;
            return new Team { name = reader.GetString(0), row = AttrValue.Read(reader.GetString(1)), col = AttrValue.Read(reader.GetString(2)) };
        }
    }
    public List<string[]> array;
    public float startLength;
    public float speed;
    public float endTime;
    public float overLength;
    public Express rmbCount;
    public Express hpCount;
    public Express spaceNext;
    public Express spaceUnit;
    public class Team
    {
        public string name;
        public Express row;
        public Express col;
    }
}
