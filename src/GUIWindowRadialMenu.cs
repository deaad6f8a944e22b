/// <summary>
/// A zero-sized placeholder whose opening and closing are forwarded to the radial menu window held
/// by NGUIWindowManager.
/// </summary>
public class GUIWindowRadialMenu : GUIWindow {
  public static string ID = typeof(GUIWindowRadialMenu).Name;

  private GameManager gameManager;

  public GUIWindowRadialMenu(GameManager _gm) : base(GUIWindowRadialMenu.ID, 0, 0, false) {
    this.gameManager = _gm;
  }

  public override void OnOpen() {
    NGUIWindowManager.Instance.Open(EnumNGUIWindow.RadialMenu);
  }

  public override void OnClose() {
    NGUIWindowManager.Instance.Close(EnumNGUIWindow.RadialMenu);
  }
}
