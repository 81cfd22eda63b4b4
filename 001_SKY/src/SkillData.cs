using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class SkillData
{
    public SkillData(TableSkill table, int level) { throw new NotImplementedException(); }
}
