/*
 * Keeps a static list of every GuiFormBase instance, filled by the constructor, so that HideAll
 * can call Hide on each registered form that allows it, optionally sparing one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiFormBase
{
	protected GuiFormBase()
	{
		_forms.Add(this);
	}

	protected static List<GuiFormBase> _forms = new List<GuiFormBase>();

	/// <summary>
	/// Passing a form as show leaves that form untouched; passing null hides every form whose
	/// isAllowHideAll is true.
	/// </summary>
	public static void HideAll(GuiFormBase show=null)
	{
		if (show != null)
		{
			for (int i=0; i<_forms.Count; ++i)
			{
				if (_forms[i].isAllowHideAll && _forms[i] != show)
				{
					_forms[i].Hide();
				}
			}
		}
		else
		{
			for (int i=0; i<_forms.Count; ++i)
			{
				if (_forms[i].isAllowHideAll)
				{
					_forms[i].Hide();
				}
			}
		}
    }

	protected virtual bool isAllowHideAll{get{return true;}}

	virtual public void Hide()
	{}

	virtual public void Show()
	{}
}
