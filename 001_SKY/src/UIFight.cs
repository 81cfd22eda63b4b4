using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIFight : UIBase
{
    public static UIFight I() { throw new NotImplementedException(); }
    public GameObject batteryHpRoot { get; }
    public Transform cardRoot { get; }
    public bool isShowBossDieBox { get; set; }
    public void NewPlayer() { throw new NotImplementedException(); }
    public void ShowHitFlash() { throw new NotImplementedException(); }
    public void ShowFlyHelp() { throw new NotImplementedException(); }
    public void ShowTeamHelp() { throw new NotImplementedException(); }
    public void OnLoadTask(TableTask table) { throw new NotImplementedException(); }
    public void ResetBossAngleIcon() { throw new NotImplementedException(); }
    public void ShowTitle(int waveNum, string bossId) { throw new NotImplementedException(); }
    public void ShowWave(TableTask table, int waveNum, Action onOver) { throw new NotImplementedException(); }
    public void ShowLeaveUp(Transform target) { throw new NotImplementedException(); }
    public void AddCard(string card) { throw new NotImplementedException(); }
    public void Snake() { throw new NotImplementedException(); }
}
