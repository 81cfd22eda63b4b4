/*
 * Holds the content Unity's GUI draws for one control (GuiItem) or for an indexed set of entries
 * (GuiItemArray), together with the text colour, background colour and enabled flag. GuiItem
 * rebuilds its GUIContent as soon as its text, tooltip or image changes. GuiItemArray only marks
 * itself changed and rebuilds when data is next read. Reading data also writes the colours and
 * enabled flag into Unity's global GUI state, so it should be read right before the control that
 * uses it.
 */
using UnityEngine;


namespace SKY
{
	public class GuiItem
	{
		public GuiItem()
		{
		}
		
		private string _text;
		private string _tooltip;
		private Texture _image;
		private Color _text_color = Color.white;
		private Color _background_color = Color.white;
		private bool _is_enabled = true;

		/// <summary>
		/// The content object is replaced rather than edited; each change to text, tooltip or image
		/// builds a new one.
		/// </summary>
		private GUIContent _content = new GUIContent();

		public string text
		{
			get{return _text;}
			set{_text=value; _RefreshContent();}
		}

		public string tooltip
		{
			get{return _tooltip;}
			set{_tooltip=value; _RefreshContent();}
		}

		public Color textColor
		{
			get{return _text_color;}
			set{_text_color=value;}
		}

		public Color backgroundColor
		{
			get{return _background_color;}
			set{_background_color=value;}
		}

		public bool isEnabled
		{
			get{return _is_enabled;}
			set{_is_enabled=value;}
		}

		public Texture image
		{
			get{return _image;}
			set{_image=value;_RefreshContent();}
		}

		/// <summary>
		/// Setting alpha changes the alpha of both colours, but the getter reads only the
		/// background colour.
		/// </summary>
		public float alpha
		{
			get { return _background_color.a; }
			set
			{
				_background_color.a = value;
				_text_color.a = value;
			}
		}

		/// <summary>
		/// Besides returning the content, this sets GUI.contentColor, GUI.backgroundColor and
		/// GUI.enabled, which stay in force for later controls until something sets them again.
		/// </summary>
		public GUIContent data
		{
			get
			{
				GUI.contentColor = textColor;
				GUI.backgroundColor = backgroundColor;
				GUI.enabled = isEnabled;
				return _content;
			}
		}

		public void Load(string image_file)
		{
			// The path is relative to a Resources folder. If nothing is found, Resources.Load
			// returns null and the item shows no image.
			_image = (Texture2D)Resources.Load(image_file, typeof(Texture2D));
			
			_RefreshContent();
		}

		private void _RefreshContent()
		{
			_content = new GUIContent(_text, _image, _tooltip);
		}
	}

	public class GuiItemArray
	{
		public GuiItemArray()
		{
			// Starts with two entries, each with an empty text and tooltip.
			count = 2;
		}
		
		private bool _is_change;
		private int _count = 0;
		private string[] _text;
		private string[] _tooltip;
		private Texture[] _image;
		private GUIContent[] _content;
		private Color _text_color = Color.white;
		private Color _background_color = Color.white;
		private bool _is_enabled = true;

		public int count
		{
			get{return _count;}
			set
			{
				// Zero, a negative value or the current count is ignored. Any other value
				// reallocates every array, so changing the count from 2 to 3, for example,
				// discards all existing texts, tooltips and images.
				if (value <= 0 || _count == value)
					return;

				_count = value;
				_is_change = true;
				_text = new string[_count];
				_tooltip = new string[_count];
				_image = new Texture[_count];
				for (int i=0; i<_count; ++i)
				{
					_text[i] = string.Empty;
					_tooltip[i] = string.Empty;
					_image[i] = new Texture();
				}
			}
		}

		public float alpha
		{
			get { return _background_color.a; }
			set
			{
				_background_color.a = value;
				_text_color.a = value;
			}
		}

		public Color textColor
		{
			get{return _text_color;}
			set{_text_color=value;}
		}
		
		public Color backgroundColor
		{
			get{return _background_color;}
			set{_background_color=value;}
		}

		public bool isEnabled
		{
			get{return _is_enabled;}
			set{_is_enabled=value;}
		}

		/// <summary>
		/// The content is rebuilt lazily, once for any number of Set or Load calls, the first time
		/// it is read after a change.
		/// </summary>
		public GUIContent[] data
		{
			get
			{
				if (_is_change)
				{
					Refresh();
				}

				GUI.contentColor = textColor;
				GUI.backgroundColor = backgroundColor;
				GUI.enabled = isEnabled;
				return _content;
			}
		}

		/// <summary>
		/// The index must be below count, or the array access throws.
		/// </summary>
		public void SetText(int index, string text)
		{
			_text[index] = text;
			_is_change = true;
		}

		public string text(int index)
		{
			return _text[index];
		}

		public void SetTooltip(int index, string text)
		{
			_is_change = true;
			_tooltip[index] = text;
		}

		public string tooltip(int index)
		{
			return _tooltip[index];
		}

		/// <summary>
		/// Builds one GUIContent for each index from the parallel text, image and tooltip arrays.
		/// </summary>
		private void Refresh()
		{
			_content = new GUIContent[_count];
			for (int i=0; i<_count; ++i)
			{
				_content[i] = new GUIContent(_text[i], _image[i], _tooltip[i]);
			}
			
			_is_change = false;
		}

		public void Load(int index, string image_file)
		{
			_image[index] = (Texture2D)Resources.Load(image_file, typeof(Texture2D));
			_is_change = true;
		}
	}
}
