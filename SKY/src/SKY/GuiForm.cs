/*
 * Defines a form drawn through Unity's immediate-mode GUI in one of three ways set by its type: as
 * a plain container, as a draggable window or as a clipped group. A form counts as visible only
 * while it belongs to a layer. Show, ShowModal and Hide each start a GuiEventForm whose handler
 * asks the desktop or the current layer to add or remove the form, and the layer then calls
 * OnLayer. OnLayer records the layer and desktop, plays the sound and raises ShowEvent or
 * HideEvent. GuiDebugForm is a window that always counts as normal and is raised to the front
 * every frame.
 */
using UnityEngine;


namespace SKY
{
	public class GuiForm : GuiContainer
	{
		public delegate void EventHandler(GuiForm sender);
		public event EventHandler HideEvent;
		public event EventHandler ShowEvent;

		public enum Type
		{
			None,
			Window,
			Area,
		}

		/// <summary>
		/// Layer id handed to GuiDesktop.Show when the form is shown. The constructor sets it to
		/// -1.
		/// </summary>
		protected int _layer_id;
		protected bool _is_model;
		protected GuiFormShowAni _show_ani;
		protected bool _is_drill;
		private GuiLayer _layer;
		private GuiDesktop _desktop;
		protected Type _type;
		protected bool _is_drag = true;
		/// <summary>
		/// Passed to GUI.DragWindow. The default 100000-unit square covers any window, so the whole
		/// window can be dragged unless this is narrowed.
		/// </summary>
		protected Rect _drag_rect = new Rect(0, 0, 100000, 100000);
		protected GuiItem _title = new GuiItem();
		protected bool _is_enable = true;
		
		public GuiForm()
		{
			_type = Type.Window;
			_layer_id = -1;
			// OnAddForm sets id to this form's index in the screen's form list, and Render passes
			// that id to GUI.Window, so it must be set before the first frame.
			GuiScreen.I().OnAddForm(this);
		}

		public bool isEnabled{get{ return _is_enable;} set{_is_enable=value;}}

		public bool isDrill{get{return _is_drill;}set{_is_drill=value;}}

		// 标题
		public string title{get{return _title.text;} set{_title.text=value;}}

		// 移动区域
		public Rect dragRect{get{return _drag_rect;} set{_drag_rect=value;}}

		public bool isDrag{get{return _is_drag;} set{_is_drag=value;}}

		public int layerID{get {return _layer_id;} set {_layer_id=value;}}

		/// <summary>
		/// Visibility comes from layer membership alone. Setting it only starts Show or Hide, so
		/// the getter changes only once the layer has actually called OnLayer.
		/// </summary>
		public override bool isShow  
		{
			get{return _layer != null;}
			set
			{
				if (value) 
				{
					Show();
				} 
				else 
				{
					Hide();
				}
			}
		}

		public Type type {get{return _type;} set{_type = value;}}

		public GuiLayer layer{get{return _layer;}}

		public GuiDesktop desktop{get{return _desktop;}}

		public string soundShow {get;set;}
		public string soundHide {get;set;}

		// 移动动画
		public GuiFormShowAni showAni 
		{
			get{return _show_ani;}
			set
			{
				// Returning early keeps the same animation from being restarted.
				if (_show_ani == value)
					return;

				_show_ani = value;
				if (_show_ani != null)
				{
					// An animation assigned while the form is already shown gets OnShow first, so
					// it starts from the visible state.
					if (isShow)
					{
						_show_ani.OnShow(this);
					}

					_show_ani.Start();
				}
			}
		}

		public override string logName 
		{
			get 
			{
				return string.Format("[表单:{0}-{1}]", GetType(), name);
			}
		}
		
		/// <summary>
		/// True only when the form is enabled, no debug editor is set and the form sits on a
		/// desktop, and then only if no modal form exists or this form is that modal. For example,
		/// a form whose desktop is showing another form modally gets false.
		/// </summary>
		public override bool IsNormal()
		{
			if (_is_enable)
			{
				if (GuiScreen.isDebug)
				{
					return false;
				}

				if (_desktop != null)
				{
					GuiForm form = _desktop.ModalForm();
					if (form == null)
					{
						return true;
					}
					else
					{
						return form == this;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A non-null layer means the form was added and null means it was removed. The layer and
		/// desktop are set before ShowEvent and cleared before HideEvent, so handlers already see
		/// the new isShow value.
		/// </summary>
		public void OnLayer(GuiLayer c)
		{
			if (c != null)
			{
				GuiDesktop.I().PlaySound(GuiSound.Type.FormShow, soundShow);
				_layer = c;
				_desktop = c.desktop;
				if (ShowEvent != null)
				{
					ShowEvent(this);
				}
			}
			else
			{
				GuiDesktop.I().PlaySound(GuiSound.Type.FormHide, soundHide);
				_layer = null;
                _desktop = null;
                if (HideEvent != null)
                {
                    HideEvent(this);
                }
			}
		}

		public override bool Add(GuiComponent c)
		{
            // Refuses a component already owned by a form, so a component never belongs to two
            // forms.
            if (c.form != null)
            {
                return false;
            }

			if (!base.Add(c))
			{
				return false;
			}

			c.OnForm(this);
			return true;
		}

        /// <summary>
        /// Unlike the override above, this skips base.Add and appends straight to _childs after
        /// refusing duplicate names. A null or empty name passes the check because Find returns
        /// null for it.
        /// </summary>
        public void Add(GuiComponent c, string name)
        {
            if (c.form != null)
            {
                return;
            }

            if (Find(name) != null)
            {
                return;
            }

            c.name = name;
            _childs.Add(c);
            c.OnForm(this);
        }

		/// <summary>
		/// Callback that GUI.Window runs with the window's id. Children are drawn before DragWindow
		/// so that their controls take the mouse ahead of the drag area.
		/// </summary>
		private void _RenderWindow(int window_id)
		{
			base.Render();
			if (_is_drag)
			{
				GUI.DragWindow(_drag_rect);
			}
		}

		public override void Render()
		{
			switch(_type)
			{
			case Type.None:
                base.Render();
				break;
			case Type.Window:
                // GUI.Window returns the rect after any drag, and storing it keeps the move for
                // the next frame. An empty style name selects the overload that uses the default
                // window style.
                _show_rect = _style.Length == 0 ? 
                    GUI.Window(_id, _show_rect, _RenderWindow, _title.data): 
                    GUI.Window(_id, _show_rect, _RenderWindow, _title.data, _style);
				break;
			case Type.Area:
                // The group clips the children and offsets their coordinates by _show_rect.
                GUI.BeginGroup(_show_rect);
                    base.Render();
                GUI.EndGroup();
				break;
			}
		}

		private void _RenderDebug()
		{
			if(_type != Type.Window)
			{
                // Inside an Area group coordinates are relative, so the box starts at 0,0. A None
                // form draws at its own screen rect.
                GUI.Box(_type == Type.Area ? new Rect(0, 0, showRect.width, showRect.height) : showRect, GetType().Name + ":" + name + "-" + id, GuiDebug.styleForm);
			}

            foreach(GuiComponent node in _childs)
            {
                if(node.isShow)
                {
                    GUI.Box(node.showRect, node.GetType().Name + ":" + node.name + "-" + node.id, GuiDebug.styleUi);
                }
            }
		}

		private void _RenderWindowDebug(int window_id)
		{
			_RenderDebug();
			if (_is_drag)
			{
				GUI.DragWindow(_drag_rect);
			}
		}

		public void RenderDebug()
		{
			switch(_type)
			{
			case Type.None:
				_RenderDebug();
				break;
			case Type.Window:
				// The debug window uses the debug style and is brought to the front. The outline
				// box is then drawn outside the window call, in screen coordinates.
				_show_rect = GUI.Window(_id, _show_rect, _RenderWindowDebug, _title.data, GuiDebug.styleForm);
				GUI.BringWindowToFront(_id);
				GUI.Box(showRect, GetType().Name + ":" + name + "-" + id, GuiDebug.styleForm);
				break;
			case Type.Area:
				GUI.BeginGroup(_show_rect);
                _RenderDebug();
                GUI.EndGroup();
				break;
			}
		}

		public override GuiComponent Find(string name)
		{
			// A null or empty name returns null without searching.
			if (name == null || name.Length == 0)
				return null;
			return base.Find(name);
		}

		/// <summary>
		/// The handler checks isShow again when it runs, so repeated Show calls add the form only
		/// once. The animation's OnShow is called here, outside the handler.
		/// </summary>
		public void Show()
		{
			new GuiEventForm(this)
			{
				handler = (GuiForm sender) => {
					if (!isShow)
						GuiDesktop.I().Show(sender, _layer_id);
				}
			}.Start();

			if (_show_ani != null)
			{
				_show_ani.OnShow(this);
			}
		}

		// 模态优先级比较高
		public void ShowModal()
		{
			// Same flow as Show, except the desktop places the form through ShowModal and no layer
			// id is passed.
			new GuiEventForm(this)
			{
				handler = (GuiForm sender) => {
					if (!isShow)
						GuiDesktop.I().ShowModal(sender);
				}

			}.Start();

			if (_show_ani != null)
			{
				_show_ani.OnShow(this);
			}
		}
		
		public void Hide()
		{
			new GuiEventForm(this)
			{
				// The isShow check guarantees that _layer is non-null before Del is called on it.
				handler = (GuiForm sender) => {
					if (isShow)
						_layer.Del(sender);
				}
			}.Start();
		}
	}

    // 特殊用于编辑的显示面板
    public class GuiDebugForm : GuiForm
    {
        /// <summary>
        /// Draws only the shown children. DragWindow without a rect makes the whole window the drag
        /// area.
        /// </summary>
        private void _RenderWindow(int window_id)
        {
            foreach(GuiComponent c in _childs)
            {
                if (c.isShow)
                {
                    c.Render();
                }
            }
            GUI.DragWindow();
        }

        /// <summary>
        /// Always true, so the enabled, debug-mode and modal checks in GuiForm never disable this
        /// form.
        /// </summary>
        public override bool IsNormal()
        {
            return true;
        }

        public override void Render()
        {
            _show_rect = _style.Length == 0 ? 
                GUI.Window(_id, _show_rect, _RenderWindow, _title.data) : 
                GUI.Window(_id, _show_rect, _RenderWindow, _title.data, _style);

            // Called every frame, so this window stays above the other GUI windows.
            GUI.BringWindowToFront(_id);
        }
    }
}
