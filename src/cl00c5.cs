using UnityEngine;

 
/// <summary>
/// Window with only an Ok button that closes it. The GameManager and the tile entity passed to
/// md0003 are not used.
/// </summary>
public class cl00c5 : GUIWindow
{

	public cl00c5(GameManager _gm) : base(fd0004, 240, 180, true)
	{
		
	}
	
	public static string fd0004 = typeof(cl00c5).Name;

    public override void OnGUI(bool _inputActive)
    {
        base.OnGUI(_inputActive);
        GUILayout.Space(20f);
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(20f);
        if (GUILayoutButton("Ok"))
        {
            windowManager.Close(this);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.EndVertical();
    }

    public void md0003(TileEntity _te)
    {
    }
    
}
