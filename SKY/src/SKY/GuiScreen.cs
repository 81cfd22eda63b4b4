/*
 * Process-wide root of the GUI, created once by the static constructor and reached through I(). It
 * keeps every desktop so they can be found by name, and it registers every form to hand out ids.
 * Each frame, Render goes to the current desktop, then to the console if one exists, then to the
 * debug editor if one is set. Update goes to the action manager and then to the editor. GuiSound
 * maps each sound type to a sound id string.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

namespace SKY
{
	public class GuiScreen
	{
		private static GuiScreen _instance;
		
		private List<GuiDesktop> _desktop;
		
		protected List<GuiForm> _forms;
		
		protected GuiConsole _console;
		
		public static GuiDebug editor{get;set;}

        /// <summary>
        /// While an editor is set, GuiForm.IsNormal returns false for ordinary forms.
        /// </summary>
        public static bool isDebug { get { return editor != null; } }

		/// <summary>
		/// Returns the same single instance as I().
		/// </summary>
		public static GuiScreen Editor()
		{
			return _instance;
		}

        public static GuiScreen I()
        {
            return _instance;
        }
		
		public GuiConsole Console
		{
			get
			{
				if (_console == null)
				{
					_console = new GuiConsole();
				}
				return _console;
			}
		}
		
		/// <summary>
		/// Runs before the first use of GuiScreen, so the instance exists before any GuiForm
		/// constructor calls I().
		/// </summary>
		static GuiScreen()
		{
			_instance = new GuiScreen();
		}
		public GuiScreen()
		{
			_forms = new List<GuiForm>();
			
			_desktop = new List<GuiDesktop>();
			
			GuiDesktop c = new GuiDesktop();
			// Makes a default desktop current and registers it, so a desktop exists before any
			// form is shown.
			GuiDesktop.Switch(c);
			Add(c);
		}
		
		public int formCount{get{ return _forms.Count; }}
		
		public GuiDesktop desktop
		{
			get { return GuiDesktop.I(); }
			set
			{
				// A null value is ignored and the current desktop stays.
				if (value != null)
				{
					GuiDesktop.Switch(value);	
				}
			}
		}
		
		public void Add(GuiDesktop c)
		{
			_desktop.Add(c);
		}
		
		public GuiDesktop FindDesktop(string name)
		{
			for (int i=0; i<_desktop.Count; ++i)
			{
				if (_desktop[i].name == name)
				{
					return _desktop[i];
				}
			}
			return null;
		}
		
		public bool SwitchDesktop(string name)
		{
			GuiDesktop c = FindDesktop(name);
			if (c == null)
				return false;
			
			GuiDesktop.Switch(c);
			return true;
		}
		
		public void Render()
		{
			GuiDesktop.I().Render();
			
			if (_console != null)
			{
				_console.Render();
			}

			if (editor != null)
			{
				editor.Render();
			}
		}
		
		public void Update()
		{
			GuiActionManage.I().Update();
			
			if (editor != null)
			{
				editor.Update();
			}
		}
		
		public void OnAddForm(GuiForm f)
		{
			// The id is the list count before the append, so it equals the form's index; for
			// example, the third form registered gets id 2 and GetForm(2) returns it.
			f.id = _forms.Count;
			_forms.Add(f);
		}
		
		public GuiForm GetForm(int id)
		{
			// An out-of-range id returns null rather than throwing.
			if (id < 0 || id >= _forms.Count)
			{
				return null;
			}
			return _forms[id];
		}
		
		public GuiForm FindForm(string name)
		{
			for (int i=0, max=_forms.Count; i<max; ++i)
			{
				if (_forms[i].name == name)
				{
					return _forms[i];
				}
			}
			return null;
		}
	}

	public class GuiSound
	{
		public enum Type
		{
			ButtonClick,	//按钮
			CheckChange,	//选择
			EditInput,		//编辑
			PageChange,		//切换页
			CartoonSwitch,	//卡通切换
			FormShow,		//显示窗口
			FormHide,		//隐藏窗口

			Max,
		}
		
		public GuiSound()
		{
		}

		/// <summary>
		/// Sized by Max, so every real type has a slot. Entries start as null until SetSound fills
		/// them.
		/// </summary>
		string[] _sound = new string[(int)Type.Max];

		public string GetSound(Type type)
		{
			return _sound[(int)type];
		}

		public void SetSound(Type type, string sound_id)
		{
			_sound[(int)type] = sound_id;
		}
	}
}
