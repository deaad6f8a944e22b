using UnityEngine;

 
/// <summary>
/// Friends panel that always opens the bag together with it and closes the bag together with it.
/// </summary>
public class cl00c7 : GUIWindow
{
	
	private GameManager gameManager;
	
	public cl00c7(GameManager _gameManager) : base(fd0004, 0, 0, false)
	{
		gameManager = _gameManager;
	}
	
	public static string fd0004 = typeof(cl00c7).Name;
   
    public override void OnOpen()
    {
        base.OnOpen();
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Friends);
        // The bag is opened without checking whether it is already open, unlike in the forge
        // window.
        gameManager.windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
    }

    public override void OnClose()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Friends);
        gameManager.windowManager.Close(EnumNGUIWindow.Bag.ToString());
    }
	
}
