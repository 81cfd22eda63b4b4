using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;

public class UIPrice
{
    public UIPrice.Kind kind;
    public int price;
    // 价格参数的说明: 数量和货币类型(Kind 的序号)
    public static string Detail()
    {
        return "[数量:表达式][货币类型:0-金币 1-钻石 2-星星 3-炮台 默认:0]";
    }
    public static UIPrice Parse(string text) { string[] p = (text + ",0").Split(','); return new UIPrice { price = (int)AttrValue.Calc(AttrValue.Read(p[0])), kind = (Kind)StringTool.ToInt(p[1]) }; } // 表的价格字段, 格式同 Detail
    // what the player holds of this kind; in a fight the coins are its gear
    int have
    {
        get
        {
            switch (kind)
            {
                case Kind.Money: return Player.I().isFight ? Player.I().gear : Player.I().money;
                case Kind.RMB: return Player.I().rmb;
                case Kind.Star: return Player.I().star;
            }
            return 0;
        }
    }

    void Add(int num)
    {
        switch (kind)
        {
            case Kind.Money:
                if (Player.I().isFight) Player.I().gear += num;
                else Player.I().money += num;
                break;
            case Kind.RMB: Player.I().rmb += num; break;
            case Kind.Star: Player.I().star += num; break;
        }
    }

    public bool isEnough()
    {
        return have >= price;
    }

    // pays the price; short of it, the toast names the kind
    public bool Buy(Vector3 pos, UIBase ui)
    {
        return Pay(price);
    }

    bool Pay(int num)
    {
        if (have < num)
        {
            UIText.I().ScreenText(string.Empty, kind);
            return false;
        }
        Add(-num);
        return true;
    }

    // gives the price times rate; with a form, an icon flies from pos (a UI position) to the form's counter
    public bool Sell(Vector3 pos, UIBase ui, float rate = 1)
    {
        Add((int)(price * rate));
        Transform target = ui == null ? null : FindUITarget(ui);
        if (target != null)
        {
            GameObject ani = UnityTool.ClonePrefab(target.gameObject, NGuiForm.aniRoot);
            ani.transform.position = pos;
            HOTween.To(ani.transform, 0.3f, new TweenParms().Prop("position", target.position).OnComplete(() => { UnityEngine.Object.Destroy(ani); }));
        }
        return true;
    }

    public bool Repair(Vector3 pos, UIBase ui, float rate)
    {
        return Pay((int)(price * rate));
    }

    // root shows the price times rate in its num label and the icon named after the kind
    public void SetUI(Transform root, float rate = 1)
    {
        root.ForChild(t =>
        {
            if (t.name != "num") t.gameObject.SetActive(t.name == kind.ToString());
        });
        UnityTool.FindChild<UILabel>(root.gameObject, "num").text = ((int)(price * rate)).ToString();
    }

    // the form's counter of this kind: its child named after the kind
    public Transform FindUITarget(UIBase ui)
    {
        return UnityTool.Find(ui.formTrans, kind.ToString());
    }
    public enum Kind
    {
        Money = 0,
        RMB = 1,
        Star = 2,
        Battery = 3,
        Max = 4,
    }
}
