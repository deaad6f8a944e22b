/*
 * Shows or hides the scene's chat window, which is found once at construction. Opening shows
 * everything and focuses the input field; closing hides all but the text. An Escape key event in
 * Update closes the window.
 */
using UnityEngine;

public class GUIWindowChat : GUIWindow
{
  public static string ID = typeof (GUIWindowChat).Name;
  private string inputText = string.Empty;
  private GameManager gameManager;
  private int historyIndex;
  private string lastInput;
  private NGuiWindowChat chatWindow;

  public GUIWindowChat(GameManager _gm)
    : base(GUIWindowChat.ID, 0, 0, false)
  {
    this.gameManager = _gm;
    // Looked up once here, so an NGuiWindowChat must be active in the scene when this window is
    // constructed.
    this.chatWindow = UnityEngine.Object.FindObjectOfType(typeof (NGuiWindowChat)) as NGuiWindowChat;
  }

  public override void OnGUI(bool _inputActive)
  {
  }

  public override void Update()
  {
    // Only a key event with the Escape key closes the window; every other event is ignored.
    if (Event.current == null || !Event.current.isKey || Event.current.keyCode != KeyCode.Escape)
      return;
    this.windowManager.Close(this);
  }

  public override void OnOpen()
  {
    this.chatWindow.ShowAll();
    this.chatWindow.chatInput.selected = true;
    base.OnOpen();
  }

  public override void OnClose()
  {
    this.chatWindow.HideAllButText();
    base.OnClose();
  }
}
