/*
 * Opens and closes the forge screen around one forge tile entity. SetTileEntity must be called
 * before the window opens: OnOpen hands that entity to the forge's inventory grids, and OnClose
 * reads its position. Opening plays a sound, shows the forge NGUI window, and opens the bag window
 * if it is not already open. Closing plays a sound, detaches the grids, hides the forge window,
 * asks the server to unlock the tile entity, and closes the bag.
 */
using UnityEngine;


public class GUIWindowForge : GUIWindow
{

	
	private TileEntityForge tileEntityForge;
	
	private GameManager gameManager;
	
	public GUIWindowForge(GameManager _gm) : base(ID, 0, 0, false)
	{
		gameManager = _gm;
	}
	
	public static string ID = typeof(GUIWindowForge).Name;
	
	public void SetTileEntity(TileEntityForge _te)
	{
		tileEntityForge = _te;
	}
   
    public override void OnOpen()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Forge/forge_open");
        this.SetForgeOnGrids(tileEntityForge);
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Forge);
        if (!windowManager.IsWindowOpen(EnumNGUIWindow.Bag.ToString()))
        {
            windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
        }
    }
	
	/// <summary>
	/// Looks up four named children of the forge window and gives the forge to each one's grid
	/// component. A child that is missing or has no grid component is skipped. Passing null
	/// detaches all of them, which OnClose does.
	/// </summary>
	private void SetForgeOnGrids(TileEntityForge _te)
	{
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Forge);
		if (window == null)
		{
			return;
		}
		Transform fuel = window.Find("InvFuel");
		if (fuel != null && fuel.GetComponent<NGuiInvGridForge>() != null)
		{
			fuel.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform input = window.Find("InvInput");
		if (input != null && input.GetComponent<NGuiInvGridForge>() != null)
		{
			input.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform mold = window.Find("InvMold");
		if (mold != null && mold.GetComponent<NGuiInvGridForge>() != null)
		{
			mold.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform output = window.Find("InvOutput");
		if (output != null && output.GetComponent<NGuiInvGridForge>() != null)
		{
			output.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
	
	}
   
    public override void OnClose()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Forge/forge_close");
        this.SetForgeOnGrids(null);
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Forge);
        Vector3i vector3i = tileEntityForge.ToWorldPos();
        gameManager.TEUnlockServer(vector3i.x, vector3i.y, vector3i.z, tileEntityForge.entityId);
        windowManager.Close(EnumNGUIWindow.Bag.ToString());
    }

	
}
