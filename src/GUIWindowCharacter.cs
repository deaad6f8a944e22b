/// <summary>
/// Opens the character window together with the bag through the game manager's window manager, and
/// closes both together. It plays the inventory open sound on open and the close sound on close.
/// </summary>
public class GUIWindowCharacter : GUIWindow
{
  public static string ID = typeof (GUIWindowCharacter).Name;
  private GameManager gameManager;

  public GUIWindowCharacter(GameManager _gameManager)
    : base(GUIWindowCharacter.ID, 0, 0, false)
  {
    this.gameManager = _gameManager;
  }

  public override void OnOpen()
  {
    base.OnOpen();
    this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
    NGUIWindowManager.Instance.Open(EnumNGUIWindow.Character);
    this.gameManager.windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
  }

  public override void OnClose()
  {
    this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
    NGUIWindowManager.Instance.Close(EnumNGUIWindow.Character);
    this.gameManager.windowManager.Close(EnumNGUIWindow.Bag.ToString());
  }
}
