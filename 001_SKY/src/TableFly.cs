using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableFly : SKY.TableRecordTemplate<TableFly, string>
{
    public static TableFly.Team GetTeam(string name) { throw new NotImplementedException(); }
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
