using UnityEngine;


public class cl00c6 : GUIWindow
{

	
	private TileEntityForge tileEntityForge;
	
	private GameManager gameManager;
	
	public cl00c6(GameManager _gm) : base(fd0006, 0, 0, false)
	{
		gameManager = _gm;
	}
	
	public static string fd0006 = typeof(cl00c6).Name;
	
	/// <summary>
	/// Call this before opening: both opening and closing use tileEntityForge, and closing also
	/// unlocks it on the server.
	/// </summary>
	public void md0002(TileEntityForge _te)
	{
		tileEntityForge = _te;
	}
   
    public override void OnOpen()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Forge/forge_open");
        // The grids have to be bound before the NGUI window opens, because each grid's OnEnable
        // refreshes from the forge it is bound to.
        this.SetForgeOnGrids(tileEntityForge);
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Forge);
        // The bag is opened only if it is not already open, but closing the forge always closes
        // it.
        if (!windowManager.IsWindowOpen(EnumNGUIWindow.Bag.ToString()))
        {
            windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
        }
    }
	
	private void SetForgeOnGrids(TileEntityForge _te)
	{
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Forge);
		if (window == null)
		{
			return;
		}
		Transform transform = window.Find("InvFuel");
		if (transform != null && transform.GetComponent<NGuiInvGridForge>() != null)
		{
			transform.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform transform2 = window.Find("InvInput");
		if (transform2 != null && transform2.GetComponent<NGuiInvGridForge>() != null)
		{
			transform2.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform transform3 = window.Find("InvMold");
		if (transform3 != null && transform3.GetComponent<NGuiInvGridForge>() != null)
		{
			transform3.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform transform4 = window.Find("InvOutput");
		if (transform4 != null && transform4.GetComponent<NGuiInvGridForge>() != null)
		{
			transform4.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
	
	}
   
    public override void OnClose()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Forge/forge_close");
        // Unbinding with null removes each grid from the forge's listener list, so closed grids no
        // longer get change events.
        this.SetForgeOnGrids(null);
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Forge);
        Vector3i vector3i = tileEntityForge.ToWorldPos();
        gameManager.TEUnlockServer(vector3i.x, vector3i.y, vector3i.z, tileEntityForge.entityId);
        windowManager.Close(EnumNGUIWindow.Bag.ToString());
    }

	
}
