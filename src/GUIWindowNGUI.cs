/*
 * Wraps one NGUI window named by an enum value, which also serves as the window ID. Opening or
 * closing through the window manager shows or hides that NGUI window.
 */
using UnityEngine;

 
public class GUIWindowNGUI : GUIWindow
{
	
	protected EnumNGUIWindow nguiEnum;
	
	public GUIWindowNGUI(EnumNGUIWindow _nguiEnum) : base(_nguiEnum.ToString(), new Rect())
	{
		nguiEnum = _nguiEnum;
	}
	
	public GUIWindowNGUI(EnumNGUIWindow _nguiEnum, bool _bDrawBackground) : base(_nguiEnum.ToString(), new Rect(), _bDrawBackground)
	{
		nguiEnum = _nguiEnum;
	}
   
    public override void OnOpen()
    {
        NGUIWindowManager.Instance.Open(nguiEnum);
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(nguiEnum);
    }
	
}
