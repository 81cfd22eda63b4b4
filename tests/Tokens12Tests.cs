using System.Linq;
using SKY;
using UnityEngine;
using Xunit;

// Script tokens part 1 in the game: cards, hits, AI, drops, formations, the tutorial.
public class Tokens12Tests
{
    static void Fight(uint task)
    {
        GameWorld.Start();
        Player.I().NewPlayer(task);
        GameWorld.Run(8);
    }

    static Monster Mon(string id, float x, float y)
    {
        return TableMonster.Create(id, new Vector3(x, y, 0), true);
    }

    static void Exec(string script, object sender, object e = null)
    {
        Assert.NotNull(TokenGame.I().Parse(script).Exec(sender, e, GameTask.tokenInstance));
    }

    [Fact]
    public void CardsGatherShrinkAndBringFriends()
    {
        Fight(1);
        Monster a = Mon("小怪", -3, 8), b = Mon("小怪", 3, 8);
        Exec("使用卡牌(卡3)", null);
        GameWorld.Run(1.1f);
        Assert.True(Vector3.Distance(a.trans.position, b.trans.position) < 0.2f);
        Exec("使用卡牌(卡2)", null);
        GameWorld.Run(0.7f);
        Assert.False(a || b);
        Exec("使用卡牌(卡4)", null);
        GameWorld.Run(0.5f);
        Assert.Equal(2, Scene.friendRoot.childCount);
    }

    static void Shoot(Monster m, string script)
    {
        Bullet.Create("model/bullet", Player.I(), m.trans.position - Vector3.up, Vector3.up, 30, 1, TokenGame.I().Parse(script));
        GameWorld.Run(0.1f);
    }

    [Fact]
    public void HitsPushBackScaleAndDaze()
    {
        Fight(1);
        Monster m = Mon("小怪", 0, 4);
        Shoot(m, "击中缩放(0.5,0.4);击中脚本(击退(2,0.4))");
        Assert.True(m.trans.localScale.x < 0.9f);
        GameWorld.Run(0.4f);
        Assert.InRange(m.trans.position.y, 5.8f, 6.1f);
        Assert.Equal(1f, m.trans.localScale.x, 2);
        m = Mon("小怪", 2, 3);
        Shoot(m, "击晕(1)");
        float y = m.trans.position.y;
        GameWorld.Run(0.8f);
        Assert.Equal(y, m.trans.position.y);
        GameWorld.Run(0.4f);
        Assert.True(m.trans.position.y < y);
    }
}
