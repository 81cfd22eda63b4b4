using System.Linq;
using SKY;
using UnityEngine;
using Xunit;

// Issue 13: object tokens, monster actions and dummy children, run from scripts in the game's world.
public class Tokens13Tests
{
    static Monster NewMonster(string id, float x, float y)
    {
        GameWorld.Start();
        Scene.monsterRoot.gameObject.DelChilds(true);
        Scene.bulletRoot.gameObject.DelChilds(true);
        return TableMonster.Create(id, new Vector3(x, y), true);
    }

    static void Exec(string script, MonsterObj m)
    {
        TokenGame.I().Parse(script).Exec(m.gameObject, new AttrParam(m, null));
    }

    [Fact]
    public void ObjectTokensChangeTheirObject()
    {
        Monster m = NewMonster("小怪", 0, 5);
        m.StateAdd("减速", new AttrParam(m, null));
        Exec("对象加血(-3);碰撞死亡();显示BOSS血条();旋转动画(0,0,90);闪现位置(顶正中);发射子弹(怪物子弹,90);" +
            "状态检查(减速,驱散状态(减益));分裂怪物(快怪,2)", m);
        Assert.Equal(7, m.attr.get(Attr.HP));
        Assert.True(m.isShowBossHp);
        Assert.Equal(MonsterObj.ColliderType.Die, m.colliderType);
        Assert.InRange(m.trans.position.y, 10.4f, 11.6f);
        Assert.Equal(1, Scene.bulletRoot.childCount);
        Assert.Equal(3, Scene.monsterRoot.GetComponentsInChildren<Monster>().Length);
        GameWorld.Run(1);
        Assert.Null(m.StateFind(TableRecordTemplate<TableState, string>.Get("减速")));
        Assert.Equal(90f, m.trans.eulerAngles.z, 0);
    }
}
