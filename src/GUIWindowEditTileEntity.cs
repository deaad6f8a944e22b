using UnityEngine;

 
/// <summary>
/// Window with only an Ok button that closes it. The GameManager and the tile entity passed to
/// SetTileEntity are not used.
/// </summary>
public class GUIWindowEditTileEntity : GUIWindow
{

	public GUIWindowEditTileEntity(GameManager _gm) : base(ID, 240, 180, true)
	{
		
	}
	
	public static string ID = typeof(GUIWindowEditTileEntity).Name;

    public override void OnGUI(bool _inputActive)
    {
        base.OnGUI(_inputActive);
        GUILayout.Space(20f);
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        if (GUILayoutButton("Ok"))
        {
            windowManager.Close(this);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.EndVertical();
    }

    public void SetTileEntity(TileEntity _te)
    {
    }
    
}
