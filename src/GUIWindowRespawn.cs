/*
 * Drives the respawn screen, which OnOpen resets to a loading message. After a one-second wait,
 * Update shows loading text, bedroll spawn buttons or an Enter prompt, depending on the chunk
 * count and the player's spawn points. The window closes on Enter, on a bedroll button click, or
 * when the game state reaches 2. IsSpawnOnBedroll records which choice closed it.
 */
using UnityEngine;

public class GUIWindowRespawn : GUIWindowNGUI, INGuiButtonOnClick {
  private GameManager gameManager;
  private bool canJoin;
  private UILabel infoLabel;
  private UILabel titleLabel;
  private UIButton nearBedrollButton;
  private UIButton onBedrollButton;
  private bool bedrollChoiceActive;
  public bool IsSpawnOnBedroll;
  private float delay; // Delay counter

  /// <summary>
  /// Looks up child widgets by name in the NGUI window and registers this object as the click
  /// handler of both bedroll buttons.
  /// </summary>
  public GUIWindowRespawn(GameManager _gm) : base(EnumNGUIWindow.Respawn) {
    this.gameManager = _gm;
    Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Respawn);
    this.titleLabel = window.Find("lblTitle").GetComponent<UILabel>();
    this.infoLabel = window.Find("lblInfo").GetComponent<UILabel>();
    this.nearBedrollButton = window.Find("btnSpawnNearBedroll").GetComponent<UIButton>();
    this.nearBedrollButton.transform.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
    this.onBedrollButton = window.Find("btnSpawnOnBedroll").GetComponent<UIButton>();
    this.onBedrollButton.transform.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
  }

  public void SetBedrollChoiceActive(bool _bActive) {
    this.bedrollChoiceActive = _bActive;
  }

  public override void Update() {
    base.Update();
    if (!this.gameManager.gameStatsManager.IsGameStarted())
      return;
    if (GameStats.GetInt(EnumGameStats.GameState) == 2) {
      this.windowManager.Close(this);
    } else {
      // The delay is set to one second in OnOpen and counts down by frame time before any label
      // changes.
      if (this.delay > 0f) {
        this.delay -= Time.deltaTime;
        return;
      }
      // Fewer than 30 displayed chunks counts as still loading. Servers keep the default text, and
      // clients show the mode text only when both the game and mode names are non-empty.
      if (this.gameManager.m_ChunkManager.GetDisplayedChunkGameObjectsCount() < 30) {
        if (!Network.isServer) {
          string name = GamePrefs.GetString(EnumGamePrefs.GameName);
          string modeName = this.gameManager.gameStatsManager.GetModeName();
          if (modeName != null && !modeName.IsEmpty<char>() && (name != null && !name.IsEmpty<char>()))
            this.infoLabel.text = string.Format("Starting '{0}' mode {1}...", name, modeName);
        }
      } else if (this.bedrollChoiceActive && this.gameManager.World != null && (this.gameManager.World.GetLocalPlayer() != null && this.gameManager.World.GetLocalPlayer().SpawnPoints.Count > 0)) {
        // The bedroll buttons appear only when the choice is enabled and the local player has at
        // least one spawn point. canJoin is not set in this branch.
        this.infoLabel.gameObject.SetActive(false);
        this.titleLabel.gameObject.SetActive(true);
        this.nearBedrollButton.gameObject.SetActive(true);
        this.onBedrollButton.gameObject.SetActive(true);
      } else {
        this.infoLabel.text = "Press <ENTER> to join the world!";
        this.canJoin = true;
      }
      // Once canJoin is set it stays true for the rest of this opening; OnOpen resets it.
      if (!this.canJoin || !Input.GetKeyDown(KeyCode.Return))
        return;
      AudioManager.AudioManager.PlayButtonClick();
      this.windowManager.Close(this);
    }
  }

  public override void OnOpen() {
    base.OnOpen();
    this.delay = 1f;
    this.canJoin = false;
    // Defaults to true, so closing with Enter reports a bedroll spawn unless a button click chose
    // otherwise.
    this.IsSpawnOnBedroll = true;
    this.infoLabel.gameObject.SetActive(true);
    this.infoLabel.text = "Building the environment...";
    this.titleLabel.gameObject.SetActive(false);
    this.nearBedrollButton.gameObject.SetActive(false);
    this.onBedrollButton.gameObject.SetActive(false);
  }

  public void NGuiButtonOnClick(Transform _t) {
    // Only the on-bedroll button yields true. A click on the near-bedroll button sets false.
    this.IsSpawnOnBedroll = _t == this.onBedrollButton.transform;
    this.windowManager.Close(this);
  }
}
