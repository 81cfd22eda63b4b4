/*
 * Holds the ordered forms of one desktop layer. List order is draw order, so later forms are drawn
 * over earlier ones, and the hit tests walk the list backwards to find the topmost form first. Add
 * and Del keep each form's layer reference in step through OnLayer. GuiLayerModal treats its last
 * form as the active modal form and draws a backdrop image just beneath it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SKY
{
	// 表单层
	public class GuiLayer
	{
		public GuiLayer()
		{
			_adds = new List<GuiForm>();
			_dels = new List<GuiForm>();
			_forms = new List<GuiForm>();
		}

		public uint id {get{return _id;} set{_id = value;}}

		public GuiDesktop desktop {get{return _desktop;} set{_desktop = value;}}

		//表单成员
		protected List<GuiForm> _forms;

		protected uint _id;

		protected GuiDesktop _desktop;
		
		protected List<GuiForm> _dels;
		
		protected List<GuiForm> _adds;
		
		public void Add(GuiForm f)
		{
			// A form that already belongs to any layer is ignored. OnLayer runs before the form is
			// appended, so ShowEvent handlers see the form not yet in this list.
			if (f.layer == null)
			{
				f.OnLayer(this);
				_forms.Add(f);
			}
		}

		public void Del(GuiForm f)
		{
			// Only removes the form if this layer owns it, so calling Del with another layer's
			// form does nothing.
			if (f.layer == this)
			{
				_forms.Remove(f);
				f.OnLayer(null);
			}
		}

		public void Close()
		{
			// Each form is detached inside the loop and the list is cleared only afterwards,
			// because removing entries during the foreach would throw.
			foreach (GuiForm node in _forms)
			{
				node.OnLayer(null);
			}
			_forms.Clear();
		}

		public GuiForm Hit(Vector2 pos)
		{
			// Scans backwards so the topmost form containing the point wins.
			for (int i=_forms.Count-1; i>=0; --i)
			{
				if (_forms[i].showRect.Contains(pos))
				{
					return _forms[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A plain form (Type.None) draws its controls where they are, outside its own rect, so
		/// only its controls hold the click; other forms hold it within their rect.
		/// </summary>
		public GuiComponent HitComponent(Vector2 pos)
		{
			GuiComponent ui;
			for (int i = _forms.Count-1; i>=0; --i)
			{
				if (_forms[i].type == GuiForm.Type.None || _forms[i].showRect.Contains(pos))
				{
					// If a form contains the point but none of its components is hit, the search
					// goes on to the forms below it.
					ui = _forms[i].Hit(pos);
					if (ui != null)
					{
						return ui;
					}
				}
			}
			return null;
		}
		public GuiForm Find(string name)
		{
			// Returns the first match in draw order.
			for (int i=0, max=_forms.Count; i<max; ++i)
			{
				if (_forms[i].name == name)
				{
					return _forms[i];
				}
			}
			return null;
		}
		
		public void Render()
		{
			for (int i=0, max=_forms.Count; i<max; ++i)
			{
				_forms[i].Render();
			}
		}
	}
	
	// 模态层
	public class GuiLayerModal : GuiLayer
	{
		public GuiLayerModal()
		{
		}
		
		/// <summary>
		/// The most recently added modal form, which is drawn last, is the active one.
		/// </summary>
		public GuiForm Modal()
		{
            if (_forms.Count == 0)
            {
                return null;
            }
			return _forms[_forms.Count - 1];
		}
		protected Texture _image;
		protected Rect _rect_image;
		public void LoadModal(string image_file)
		{
			_image = (Texture2D)Resources.Load(image_file, typeof(Texture2D));
			// The backdrop size is taken from the desktop size when the image is loaded. A later
			// change in size does not resize it.
			_rect_image = new Rect(0, 0, GuiDesktop.I().size.x, GuiDesktop.I().size.y);
		}

		/// <summary>
		/// With three modal forms, for example, forms 0 and 1 are drawn first, then the backdrop,
		/// then form 2. The backdrop therefore covers the older modal forms and only the newest one
		/// sits above it.
		/// </summary>
		public void ModelRender()
		{
			switch(_forms.Count)
			{
			case 0:
				return;
			case 1:
				RenderImage();
				_forms[0].Render();
				break;
			default:
				int index = _forms.Count-1;
				for (int i=0; i< index; ++i)
				{
					_forms[i].Render();
				}
				
				RenderImage();
				_forms[index].Render();
				break;
			}
		}

		private void RenderImage()
		{
			if (_image != null)
			{
				GUI.DrawTexture(_rect_image, _image);
			}
		}
	}
}
