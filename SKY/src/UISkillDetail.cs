/*
 * Popup showing one skill's name icon and description, plus a level-up cost row shown only for
 * positive prices; Init must be given the root before Show, Hide or isShow are used.
 */
using UnityEngine;
using SKY;

public class UISkillDetail 
{
    public static UISkillDetail I()
    {
        return Singleton<UISkillDetail>.Instance;
    }
    GameObject _rootObj;
    UITexture _uiName;
    UILabel _uiDetail;
    UILabel _uiLevelUpNum;

    public bool isShow
    {
        get { return _rootObj.activeSelf; }
    }

    public void Init(GameObject root)
    {
        _rootObj = root;
        Transform form = _rootObj.transform;

        _uiName = _rootObj.FindChild<UITexture>("nameIcon");
        _uiDetail = _rootObj.FindChild<UILabel>("skillDetail");
        _uiLevelUpNum = _rootObj.FindChild<UILabel>("levelUpNum");

        UIEventListener.Get(UnityTool.Find(form, "btnDetailReturn").gameObject).onClick = delegate(GameObject b)
        {
            Hide();
        };
    }
    public void Show(TableSkill table, int price)
    {
        _uiName.mainTexture = Resources.Load<Texture>(table.名称图标);
        _uiDetail.text = table.detail;
        // A price of 0, as sent for a maxed skill, hides the whole cost row, the label's parent
        // included.
        _uiLevelUpNum.transform.parent.gameObject.SetActive(price > 0);
        if (price > 0)
        {
            _uiLevelUpNum.text = price.ToString();
        }
        _rootObj.SetActive(true);
    }

    public void Hide()
    {
        _rootObj.SetActive(false);
    }

}
