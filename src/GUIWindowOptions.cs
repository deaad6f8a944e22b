/*
 * Presents a settings panel drawn with Unity's immediate-mode GUILayout and persists the choices
 * through PlayerPrefs and GamePrefs. The constructor keeps screen resolutions wider than 800
 * pixels. OnOpen loads the saved values into fields, narrows the resolutions further and builds
 * the list control that OnGUI draws. OnGUI runs on every GUI pass: view, mouse and graphics
 * toggles edit fields, while shadows, volumes, player model and dedicated server are written
 * straight to GamePrefs. OnClose writes the fields back and applies the chosen resolution and
 * fullscreen mode, so OnOpen must run before OnGUI or OnClose touch resolutionList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowOptions : GUIWindow {
  public static string ID = typeof(GUIWindowOptions).Name;

  private bool invertMouse;
  private bool imageEffects;
  private bool reflectiveWater;
  private GUICompList resolutionList;
  /// <summary>
  /// Chunk view distance. The slider keeps it between 3 and 15, and OnOpen replaces this default
  /// with the stored value.
  /// </summary>
  private int viewDistance = 7;
  private bool fullscreen;
  /// <summary>
  /// Like vertexDistortion below, this default survives OnOpen when its PlayerPrefs key is missing,
  /// because OnOpen only overwrites it when the key exists.
  /// </summary>
  private float mouseSensitivity = 6f;
  private bool vertexDistortion = true;
  /// <summary>
  /// Filtered in the constructor and again in OnOpen. OnClose indexes it with the list's selected
  /// index.
  /// </summary>
  private Resolution[] resolutions;

  /// <summary>
  /// Both name arrays hold four labels for slider positions 0 to 3.
  /// </summary>
  private string[] antiAliasingNames = new string[4] { "off", "2x", "4x", "8x" };

  private string[] shadowNames = new string[4] { "off", "Low", "Middle", "High" };
  /// <summary>
  /// Kept as a float so the slider moves continuously. The label and the saved PlayerPrefs value
  /// use its truncated integer, so 2.7 shows and saves as "4x".
  /// </summary>
  private float antiAliasing;

  public GUIWindowOptions() : base(GUIWindowOptions.ID, 600, 585, true) {
    List<Resolution> resolutionList = new List<Resolution>();
    // Only modes wider than 800 pixels are kept here, before any other filtering.
    foreach (Resolution resolution in Screen.resolutions) {
      if (resolution.width > 800)
        resolutionList.Add(resolution);
    }
    this.resolutions = resolutionList.ToArray();
  }

  public override void OnGUI(bool _inputActive) {
    base.OnGUI(_inputActive);
    GUILayout.Space(10f);
    GUILayout.BeginVertical();
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Chunks view distance: (" + this.viewDistance + ")", GUILayout.Width(180f));
    // The slider returns a float, and rounding snaps it to whole chunks, so 7.6 becomes 8.
    this.viewDistance = (int) Mathf.Round(GUILayout.HorizontalSlider(this.viewDistance, 3f, 15f, GUILayout.Width(200f)));
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Resolution: ", GUILayout.Width(180f));
    // Draws the list built in OnOpen. Its selection is read only in OnClose.
    this.resolutionList.OnGUILayout();
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    this.fullscreen = this.GUILayoutToggle(this.fullscreen, " Fullscreen");
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    // The label index truncates the float, so any value below 1 reads "off" and only exactly 3
    // reads "8x".
    GUILayout.Label("Anti Aliasing: (" + this.antiAliasingNames[(int) this.antiAliasing] + ")", GUILayout.Width(180f));
    this.antiAliasing = GUILayout.HorizontalSlider(this.antiAliasing, 0f, 3f, GUILayout.Width(200f));
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Shadows: (" + this.shadowNames[GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance)] + ")", GUILayout.Width(180f));
    // The shadow level is read from and written to GamePrefs on every pass, rounded to 0–3, so it
    // is stored at once rather than on close.
    GamePrefs.Set(EnumGamePrefs.OptionsShadowDistance, Mathf.RoundToInt(GUILayout.HorizontalSlider(GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance), 0.0f, 3f, GUILayout.Width(200f))));
    GUILayout.EndHorizontal();
    GUILayout.Space(5f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Mouse sensitivity: (" + string.Format("{0:F1}", this.mouseSensitivity) + ")", GUILayout.Width(180f));
    this.mouseSensitivity = GUILayout.HorizontalSlider(this.mouseSensitivity, 1f, 15f, GUILayout.Width(200f));
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Ambient volume: (" + string.Format("{0:0.0}", GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel)) + ")", GUILayout.Width(180f));
    // Before drawing, the stored volume is truncated to one decimal and written back on each pass
    // unless the slider is dragged. For example, 0.67 becomes 6.7, then 6, then 0.6.
    GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, GUILayout.HorizontalSlider((int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel) * 10f) / 10f, 0.0f, 1f, GUILayout.Width(200f)));
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Overall volume: (" + string.Format("{0:0.0}", GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel)) + ")", GUILayout.Width(180f));
    GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, GUILayout.HorizontalSlider((int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel) * 10f) / 10f, 0.0f, 1f, GUILayout.Width(200f)));
    GUILayout.EndHorizontal();
    GUILayout.Space(5f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    // The two toggles act as a pair because the female toggle is drawn as the opposite of the male
    // one. Clicking Male while Female is set makes male true, so the female toggle returns false
    // and "playerMale" is stored. Any stored string other than "playerMale" shows Female checked
    // and is rewritten as "playerFemale".
    bool male = this.GUILayoutToggle(GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModel).Equals("playerMale"), " Male Player  ");
    if (this.GUILayoutToggle(!male, " Female Player"))
      GamePrefs.Set(EnumGamePrefs.OptionsPlayerModel, "playerFemale");
    else
      GamePrefs.Set(EnumGamePrefs.OptionsPlayerModel, "playerMale");

    GUILayout.EndHorizontal();
    GUILayout.Space(5f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    this.vertexDistortion = this.GUILayoutToggle(this.vertexDistortion, " Enable vertex distortion");
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    this.imageEffects = this.GUILayoutToggle(this.imageEffects, " Enable image effects");
    GUILayout.EndHorizontal();
    GUILayout.Space(10f);
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    this.reflectiveWater = this.GUILayoutToggle(this.reflectiveWater, " Reflective water");
    GUILayout.EndHorizontal();
    GUILayout.Space(5f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Controls");
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(30f);
    this.invertMouse = this.GUILayoutToggle(this.invertMouse, " Invert mouse");
    GUILayout.EndHorizontal();
    GUILayout.Space(10f);
    GUILayout.Space(5f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    GUILayout.Label("Multiplayer");
    GUILayout.EndHorizontal();
    GUILayout.Space(3f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(30f);
    // Like the volumes, this flag is written on every pass rather than on close.
    GamePrefs.Set(EnumGamePrefs.DedicatedServer, this.GUILayoutToggle(GamePrefs.GetBool(EnumGamePrefs.DedicatedServer), " Dedicated server"));
    GUILayout.EndHorizontal();
    GUILayout.Space(10f);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f);
    // Ok only switches to the title menu; the values held in fields are persisted by OnClose.
    if (this.GUILayoutButton("Ok")) {
      this.windowManager.Close(this);
      this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), false);
    }
    GUILayout.EndHorizontal();
    GUILayout.EndVertical();
  }

  public override void OnOpen() {
    base.OnOpen();
    // Each PlayerPrefs-backed field keeps its current value when its key is missing, so the first
    // open uses the field initialisers.
    if (PlayerPrefs.HasKey("view.antialiasing"))
      this.antiAliasing = PlayerPrefs.GetInt("view.antialiasing");
    this.viewDistance = GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance);
    if (PlayerPrefs.HasKey("view.vertexdistortion"))
      this.vertexDistortion = PlayerPrefs.GetInt("view.vertexdistortion") == 1;
    this.imageEffects = GamePrefs.GetBool(EnumGamePrefs.OptionsImageEffects);
    this.reflectiveWater = GamePrefs.GetBool(EnumGamePrefs.OptionsReflectiveWater);
    if (PlayerPrefs.HasKey("controls.invertmouse"))
      this.invertMouse = PlayerPrefs.GetInt("controls.invertmouse") == 1;
    if (PlayerPrefs.HasKey("controls.mousesensitivity"))
      this.mouseSensitivity = PlayerPrefs.GetFloat("controls.mousesensitivity");
    List<string> entries = new List<string>();
    // Entries are filtered a second time against Constants.cMinScreenResolution; the array keeps just those, so
    // list positions are positions in the resolutions array.
    this.resolutions = Array.FindAll(this.resolutions, (Resolution r) => r.width >= Constants.cMinScreenResolution.x && r.height >= Constants.cMinScreenResolution.y);
    for (int index = 0; index < this.resolutions.Length; ++index) {
      Resolution resolution = this.resolutions[index];
      if (resolution.width >= Constants.cMinScreenResolution.x && resolution.height >= Constants.cMinScreenResolution.y)
        entries.Add(resolution.width.ToString() + " x " + resolution.height);
    }
    this.resolutionList = new GUICompList(new Rect(0.0f, 0.0f, 150f, 80f), entries.ToArray());
    // The stored screen size, or Constants.cMinScreenResolution when none is stored, is formatted like the list
    // entries so it can be matched by text.
    string entryText = (!PlayerPrefs.HasKey("Screenmanager Resolution Width") ? Constants.cMinScreenResolution.x : PlayerPrefs.GetInt("Screenmanager Resolution Width")).ToString() + " x " + (!PlayerPrefs.HasKey("Screenmanager Resolution Height") ? Constants.cMinScreenResolution.y : PlayerPrefs.GetInt("Screenmanager Resolution Height"));
    // Falls back to the first entry when the stored size is not listed. With no entries, index 0
    // is later rejected by the guard in OnClose.
    if (!this.resolutionList.SelectEntry(entryText))
      this.resolutionList.SelectedItemIndex = 0;
    // Fullscreen reads as off when no mode has been stored.
    this.fullscreen = PlayerPrefs.HasKey("Screenmanager Is Fullscreen mode") && PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") != 0;
  }

  public override void OnClose() {
    base.OnClose();
    PlayerPrefs.SetInt("controls.invertmouse", this.invertMouse ? 1 : 0);
    PlayerPrefs.SetFloat("controls.mousesensitivity", this.mouseSensitivity);
    PlayerPrefs.SetInt("view.vertexdistortion", this.vertexDistortion ? 1 : 0);
    GamePrefs.Set(EnumGamePrefs.OptionsImageEffects, this.imageEffects);
    GamePrefs.Set(EnumGamePrefs.OptionsReflectiveWater, this.reflectiveWater);
    GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, this.viewDistance);
    PlayerPrefs.SetInt("view.antialiasing", (int) this.antiAliasing);
    // Only the overall volume is applied here, clamped to at most 1. The ambient level only stays
    // in GamePrefs.
    AudioListener.volume = Math.Min(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel), 1f);
    // The selected index is a position in the listed resolutions; the guard skips an empty list.
    if (this.resolutionList.SelectedItemIndex >= this.resolutions.Length)
      return;
    Resolution resolution = this.resolutions[this.resolutionList.SelectedItemIndex];
    PlayerPrefs.SetInt("Screenmanager Resolution Width", resolution.width);
    PlayerPrefs.SetInt("Screenmanager Resolution Height", resolution.height);
    // The screen changes only when size or fullscreen differs from the current state, and all
    // windows are then recentred for the new size.
    if (Screen.width != resolution.width || Screen.height != resolution.height || Screen.fullScreen != this.fullscreen) {
      Screen.SetResolution(resolution.width, resolution.height, this.fullscreen);
      this.windowManager.RecenterAllWindows(resolution.width, resolution.height);
    }
    // The fullscreen flag is saved even when the resolution was left unchanged, but not when the
    // guard above returns early.
    PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", this.fullscreen ? 1 : 0);
  }
}
