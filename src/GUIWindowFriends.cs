/*
 * Pairs the friends NGUI window with the bag window. Opening plays the inventory sound and opens
 * both windows; closing plays the close sound and closes both.
 */
using UnityEngine;

 
public class GUIWindowFriends : GUIWindow
{
	
	private GameManager gameManager;
	
	public GUIWindowFriends(GameManager _gameManager) : base(ID, 0, 0, false)
	{
		gameManager = _gameManager;
	}
	
	public static string ID = typeof(GUIWindowFriends).Name;
   
    public override void OnOpen()
    {
        base.OnOpen();
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Friends);
        // Unlike the forge window, this opens the bag without first checking whether it is already
        // open.
        gameManager.windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
    }

    public override void OnClose()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Friends);
        gameManager.windowManager.Close(EnumNGUIWindow.Bag.ToString());
    }
	
}
