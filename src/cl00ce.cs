//////////////////////////////
// cl00ce
public class cl00ce : GUIWindow {
  public static string fd0004 = typeof(cl00ce).Name;

  private GameManager gameManager;

  /// <summary>
  /// Zero-sized window whose open and close only show and hide the NGUI radial menu.
  /// </summary>
  public cl00ce(GameManager _gm) : base(cl00ce.fd0004, 0, 0, false) {
    this.gameManager = _gm;
  }

  public override void OnOpen() {
    NGUIWindowManager.Instance.Open(EnumNGUIWindow.RadialMenu);
  }

  public override void OnClose() {
    NGUIWindowManager.Instance.Close(EnumNGUIWindow.RadialMenu);
  }
}
