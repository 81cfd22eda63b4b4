/*
 * Builds and drives an editor panel for effect records: a filterable list of table entries on the
 * left, ID, name and keyword fields with Save, Play, Loop and Help controls on the right, and
 * buttons to toggle the list and reset the camera. Picking a list entry copies its fields into the
 * editors and plays it, while Save writes the fields back through TableEffect and rebuilds the
 * list from a fresh load. Play parses the keyword text into an Effect, parents it under the
 * EffectMain root and releases the one played before. Stored text uses '&' where the edit area
 * shows line breaks, and Save, Play and the list's click handler each convert between the two
 * forms.
 */
using System;
using System.Threading;
using UnityEngine;
using SKY;

class EffectEditor : GuiFormBase
{
    /// <summary>
    /// Counts Play calls, and each new effect is named with this value so successive instances can
    /// be told apart.
    /// </summary>
    protected int _effect_index = 0;
    protected EffectMain _editor;
    private GuiForm _form;
    private GuiEditLine _id;
    private GuiEditLine _name;
    private GuiEditLine _filter;
    private GuiEditArea _text;
    private GuiEditArea _help;
    private GuiButton _save;
    private GuiButton _play;
    private GuiCheckbox _loop;
    private GuiList _grid;
    /// <summary>
    /// The most recently played effect, which Play releases before it creates the next one.
    /// </summary>
    private Effect _effect;

    public EffectEditor(EffectMain editor)
    {
        _editor = editor;

        _form = new GuiForm();
        _form.type = GuiForm.Type.None;
        _form.isDrag = false;

        //记录过滤
        GuiButton filter = new GuiButton();
        filter.name = "filter";
        filter.text = "过滤:";
        filter.showRect = new Rect(10f, 10f, 200, 40);
        filter.ClickEvent += (GuiButton sender) =>
        {
            // The filter text is read only inside Refresh, so typing alone does not change the
            // list until this button is pressed.
            Refresh();
        };
        _form.Add(filter);

        _filter = new GuiEditLine();
        _filter.showRect = new Rect(10f, 50f, 200, 40);
        _form.Add(_filter);

        GuiButton showGrid = new GuiButton();
        showGrid.name = "show_grid";
        showGrid.text = "显示/隐藏列表";
        showGrid.showRect = new Rect(10f, 100, 200, 40);
        showGrid.ClickEvent += (GuiButton sender) =>
        {
            _grid.isShow = !_grid.isShow;
        };
        _form.Add(showGrid);

        GuiButton cameraReset = new GuiButton();
        cameraReset.name = "camera_reset";
        cameraReset.text = "摄像机重置";
        cameraReset.showRect = new Rect(300f, 10f, 200, 40);
        cameraReset.ClickEvent += (GuiButton sender) =>
        {
            // Zeroes both the root's rotation and the pitch that EffectMain stores separately.
            // Without ResetPitch, the next right-drag would snap back to the old pitch, because
            // EffectMain rebuilds the angle from that stored value.
            _editor.root.transform.localEulerAngles = new Vector3(0, 0, 0);
            _editor.ResetPitch();
        };
        _form.Add(cameraReset);

        //所有内容
        _grid = new GuiList();
        // The list takes the desk area minus the given margins, then its width is forced to 200.
        // Its row height of 40 is also the size of each button Refresh creates.
        Rect rect = GuiUtil.Margin(GuiUtil.deskRect, 10f, 150, 10, 10);
        rect.width = 200;
        _grid.showRect = rect;
        _grid.unitSize = new Vector2(_grid.size.x, 40f);
        _form.Add(_grid);

        //编辑器IO面板
        GuiLabel lb_id = new GuiLabel();
        lb_id.name = "id";
        lb_id.text = "编号";
        // This label anchors the right-hand column. Each AlignLastUi call below is given the width
        // and height of GuiUtil.lastAlignUi, so these blocks depend on being added in this order.
        GuiUtil.AlignPos(lb_id, GuiUtil.deskRightTop, GuiUtil.AlignDir.Left, -10f, 10, 300, 30);
        _form.Add(lb_id);

        _id = new GuiEditLine();
        GuiUtil.AlignLastUi(_id, GuiUtil.AlignRect.Bottom, 10f, GuiUtil.lastAlignUi.showRect.width, GuiUtil.lastAlignUi.showRect.height);
        _form.Add(_id);

        GuiLabel lb_name = new GuiLabel();
        lb_name.name = "name";
        lb_name.text = "名称";
        GuiUtil.AlignLastUi(lb_name, GuiUtil.AlignRect.Bottom, 10f, GuiUtil.lastAlignUi.showRect.width, GuiUtil.lastAlignUi.showRect.height);
        _form.Add(lb_name);

        _name = new GuiEditLine();
        GuiUtil.AlignLastUi(_name, GuiUtil.AlignRect.Bottom, 10f, GuiUtil.lastAlignUi.showRect.width, GuiUtil.lastAlignUi.showRect.height);
        _form.Add(_name);

        GuiLabel lb_text = new GuiLabel();
        lb_text.name = "token";
        lb_text.text = "关键字";
        GuiUtil.AlignLastUi(lb_text, GuiUtil.AlignRect.Bottom, 10f, GuiUtil.lastAlignUi.showRect.width, GuiUtil.lastAlignUi.showRect.height);
        _form.Add(lb_text);

        _text = new GuiEditArea();
        GuiUtil.AlignLastUi(_text, GuiUtil.AlignRect.Bottom, 10f, GuiUtil.lastAlignUi.showRect.width, 300);
        _form.Add(_text);

        _save = new GuiButton();
        _save.name = "save";
        _save.text = "存盘";
        GuiUtil.AlignLastUi(_save, GuiUtil.AlignRect.Bottom, 10f, 80f, 50f);
        _save.ClickEvent += (GuiButton sender) =>
        {
            // A non-numeric ID falls back to 0 rather than throwing, and line breaks become '&' so
            // the stored text holds no '\n'.
            uint id = StringTool.ToUInt(_id.text, 0);
            string name = _name.text.ToString();
            string text = _text.text.ToString();
            TableEffect.Save(id, name, text.Replace('\n', '&'));
            Thread.Sleep(200);
            // Reloading the table makes the saved record appear in the list.
            Refresh();
        };
        _form.Add(_save);

        _play = new GuiButton();
        _play.name = "play";
        _play.text = "播放";
        GuiUtil.AlignLastUi(_play, GuiUtil.AlignRect.Right, 10f);
        _play.ClickEvent += (GuiButton sender) =>
        {
            Play();
        };
        _form.Add(_play);

        //循环
        _loop = new GuiCheckbox();
        _loop.name = "loop";
        _loop.text = "循环";
        GuiUtil.AlignLastUi(_loop, GuiUtil.AlignRect.Right, 10f);
        _form.Add(_loop);

        GuiButton helpbt = new GuiButton();
        helpbt.name = "help";
        helpbt.text = "帮助";
        GuiUtil.AlignLastUi(helpbt, GuiUtil.AlignRect.Right, 10f);
        helpbt.ClickEvent += (GuiButton sender) =>
        {
            _help.isShow = !_help.isShow;
        };
        _form.Add(helpbt);

        _help = new GuiEditArea();
        // The help panel sits at the desk's top centre and spans the desktop height minus 20. It
        // starts hidden until the Help button toggles it.
        GuiUtil.AlignPos(_help, GuiUtil.deskTopCenter, GuiUtil.AlignDir.Left, 350, 10f, 700f, GuiDesktop.I().size.y - 20);
        _help.text = TokenGame.I().helpText();
        _help.isShow = false;
        _form.Add(_help);

        _form.Show();

        // Fills the list once when the panel is built.
        Refresh();
    }


    /// <summary>
    /// 刷新所有表内容
    /// </summary>
    private void Refresh()
    {
        // Rebuilds the list from scratch: old buttons are cleared, the table is reloaded, and one
        // button is made for each child whose name contains the filter text. An empty filter keeps
        // every child, and the filter "fire" keeps "big fire" but drops "smoke".
        _grid.Clear();
        string f = _filter.text;
        TableEffect.Table().LoadTable(true, null);

        for (int i = 0; i < TableEffect.childCount; ++i)
        {
            TableEffect childTable = TableEffect.GetChild(i);
            if (!string.IsNullOrEmpty(f) && childTable.name.IndexOf(f) == -1)
            {
                continue;
            }

            // childTable is declared inside the loop, so each click handler captures its own
            // record rather than the last one.
            GuiButton button = new GuiButton();
            button.showRect = new Rect(0, 0, _grid.unitSize.x, _grid.unitSize.y);
            button.text = childTable.id.ToString() + " " + childTable.name;
            button.tag = childTable;
            button.ClickEvent += (GuiButton sender) =>
            {
                //点击一个, 修改目前内容
                TableEffect child = childTable;
                _id.text = child.id.ToString();
                _name.text = child.name;
                // The stored '&' separators are shown as line breaks again, and the record plays
                // at once.
                _text.text = child.text.Replace('&', '\n');
                Play();
            };
            _grid.Add(button);
        }
    }

    /// <summary>
    /// 播放文本
    /// </summary>
    private void Play()
    {
        // The index is bumped first, so the third play names its effect "editor 3".
        ++_effect_index;
        if (_effect)
        {
            _effect.Release();
        }

        // The edit area's text is turned into the same '&' form that Save stores before
        // Effect.Parse reads it.
        string text = _text.text.Replace('\n', '&');
        Effect effect = Effect.Parse(text);
        // Parenting under the EffectMain root with zero local rotation and position makes the
        // effect turn with the mouse-driven root.
        effect.transform.parent = _editor.root.transform;
        effect.transform.localEulerAngles = new Vector3(0, 0, 0);
        effect.transform.position = new Vector3(0, 0, 0);
        effect.transform.localPosition = new Vector3(0, 0, 0);
        effect.name = "editor " + _effect_index.ToString();
        // The Loop checkbox is read only here, when the effect is created.
        effect.isLoop = _loop.IsSelect;
        effect.Ready();
        _effect = effect;
    }

    /// <summary>
    /// Called from EffectMain.OnGUI before the screen renders, and it draws nothing itself.
    /// </summary>
    public void OnGUI()
    {
    }
}
