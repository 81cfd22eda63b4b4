/*
 * Layout helpers that place GuiComponents inside a rectangle. GuiLayout stores the target rect,
 * the margins and the spacing. GuiBoxLayout stacks its units in insertion order along one axis.
 * Each unit gets its fixed size along that axis and the full extent of the rect across it, with
 * spacing between units.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SKY
{
	public class GuiLayout
	{
		public GuiLayout()
		{
			// Defaults to 10 units of spacing and a margin of 10 on every side.
			spacing = 10;
			SetMargin(10);
		}

		public int spacing{get;set;}

		public GuiComponent parent{get;set;}

		protected int _margin_left;
		protected int _margin_top;
		protected int _margin_right;
		protected int _margin_bottom;
		public void SetMargin(int margin)
		{
			SetMargin(margin, margin, margin, margin);
		}

		public void SetMargin(int left, int top, int right, int bottom)
		{
			_margin_left = left;
			_margin_top = top;
			_margin_right = right;
			_margin_bottom = bottom;
		}

		protected Rect _rect;
		public Rect showRect{set{_rect = value;} get{return _rect;}}

		public virtual void Refresh(){}

		public virtual void UpdateGeometry(Rect rt){}

		/// <summary>
		/// Shrinks the rect by the margins. For example, (0,0,200,100) with all margins 10 becomes
		/// (10,10,180,80).
		/// </summary>
		protected Rect RectMargin(Rect src)
		{
			return new Rect(src.x+_margin_left, src.y+_margin_top, 
			   src.width-_margin_right-_margin_left, 
			   src.height-_margin_bottom-_margin_top);
		}
	}

	public class GuiBoxLayout : GuiLayout
	{
		protected struct Unit
		{
			public Unit(int s, GuiComponent u)
			{
				size = s;
				ui = u;
			}
			/// <summary>
			/// Extent of the unit along the layout axis: its height in a vertical layout, its width
			/// in a horizontal one.
			/// </summary>
			public int size;
			public GuiComponent ui;
		}
		
		protected List<Unit> _childs = new List<Unit>();
		protected List<GuiLayout> _layout = new List<GuiLayout>();

		public GuiBoxLayout()
		{
			isVertical = true;
		}

		//垂直布局，反之水平布局
		public bool isVertical{get;set;}

		public void Add(GuiComponent ui, int size)
		{
			_childs.Add(new Unit(size, ui));
		}

		/// <summary>
		/// Units are placed from the unmargined rect's corner. For example, a vertical rect
		/// (0,0,200,300) with sizes 30 and 40 and spacing 10 gives (0,0,200,30) and (0,40,200,40).
		/// </summary>
		public override void Refresh()
		{
			Rect rt = RectMargin(showRect);
			
			if (isVertical)
			{
				float x = _rect.x;
				float y = _rect.y;
				float w = _rect.width;
				foreach(Unit node in _childs)
				{
					node.ui.showRect = new Rect(x, y, w, node.size);
					y += node.size + spacing;
				}

				rt.yMin = y;
			}
			else
			{
				float x = _rect.x;
				float y = _rect.y;
				float h = _rect.height;
				foreach(Unit node in _childs)
				{
					node.ui.showRect = new Rect(x, y, node.size, h);
					x += node.size + spacing;
				}

				rt.xMin = x;
			}
		}
	}

	public class GuiGridLayout : GuiLayout
	{
		public GuiGridLayout()
		{

		}
	}
}
