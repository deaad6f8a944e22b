/*
 * Drives both UI layers. Window manager windows are pressed by label through GUI.Press and read
 * back from GUI.labels. For NGUI windows, ngui reads whether the window's object is active. Tests
 * that read labels clear GUI.labels before a frame, so that only that frame's drawing is checked.
 * Some tests change shared prefs, screen size or language and set them back before they end.
 */
using UnityEngine;
using Xunit;

public class WindowTests
{
	private static bool ngui(EnumNGUIWindow _window)
	{
		return NGUIWindowManager.Instance.GetWindow(_window).gameObject.activeSelf;
	}

	[Fact]
	public void AChatLineReachesEveryPlayerAndTheChatListWhileEscapeAndAnEmptyLineSendNothing()
	{
		GameManager gm = Scene.Start(false);
		Peer bob = new Peer("Bob", "222222");
		InventoryUi ui = InventoryUi.Build();
		// The respawn window, open at join, is closed first.
		gm.windowManager.Close(EnumNGUIWindow.Respawn.ToString());
		InventoryUi.Key(KeyCode.T);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowChat.ID));
		Assert.True(ui.chat.chatInput.gameObject.activeSelf);
		ui.chat.chatInput.text = "hello all";
		ui.chat.chatInput.Submit();
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowChat.ID));
		// The peer gets the sender name and text joined by a colon, as its chat handler builds
		// them. The local list gets the coloured markup form.
		Assert.Equal(new[] { "Player:hello all" }, bob.chatLines);
		Assert.Equal(new[] { "[ffffff]Player: [-] [ffffff]hello all[-]" }, ui.chat.chatOutput.lines);
		InventoryUi.Key(KeyCode.T);
		ui.chat.chatInput.text = string.Empty;
		// An empty line sends nothing, so the peer still has one line.
		ui.chat.chatInput.Submit();
		Assert.Single(bob.chatLines);
		InventoryUi.Key(KeyCode.T);
		// Escape goes down and up over two frames and closes the chat.
		Scene.KeyEvent(KeyCode.Escape, null);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowChat.ID));
		// After 200 frames the output label has faded below half alpha.
		Scene.Frames(200);
		Assert.True(ui.chat.chatOutputLabel.color.a < 0.5f);
	}

	[Fact]
	public void TheOptionsAreSavedOnOkAndReadBackAtTheNextOpening()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi.Build();
		gm.windowManager.Open(GUIWindowOptions.ID, true);
		// The slider value and the two presses are taken up in the next frame's drawing. Ok then
		// saves and returns to the title menu.
		GUILayout.SetSlider(10f);
		GUI.Press(" Invert mouse");
		GUI.Press("1920 x 1080");
		Scene.Frames(1);
		GUI.Press("Ok");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowOptions.ID));
		Assert.True(WindowTests.ngui(EnumNGUIWindow.TitleMenu));
		Assert.Equal(10, GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance));
		Assert.Equal(1, PlayerPrefs.GetInt("controls.invertmouse"));
		Assert.Equal(1920, PlayerPrefs.GetInt("Screenmanager Resolution Width"));
		Assert.Equal(1920, Screen.width);
		gm.windowManager.Open(GUIWindowOptions.ID, true);
		// Clearing the labels before reopening shows that the saved distance is read back into the
		// label text.
		GUI.labels.Clear();
		Scene.Frames(1);
		Assert.Contains("Chunks view distance: (10)", GUI.labels);
		// The resolution is set back so that later tests start at 1280 by 720.
		Screen.SetResolution(1280, 720, false);
	}

	[Fact]
	public void TheScoreboardListsThePlayersKillsDeathsAndScoreAndTheTeams()
	{
		GameManager gm = Scene.Start(false);
		EntityPlayer player = gm.World.GetLocalPlayer();
		EntityZombie zombie = (EntityZombie)EntityFactory.CreateEntity(EntityClass.FromString("zombie"), new Vector3(3f, 11f, 3f));
		gm.World.SpawnEntityInWorld(zombie, false);
		// The zombie dies from damage credited to the player, and the player from damage with no
		// attacker. That gives one zombie kill, one score and one death.
		zombie.DamageEntity(new DamageSource(EnumDamageSourceType.Undef) { attackerEntityId = player.entityId }, 500, false);
		player.DamageEntity(new DamageSource(EnumDamageSourceType.Undef), 500, false);
		InventoryUi.Key(KeyCode.P);
		GUI.labels.Clear();
		Scene.Frames(1);
		Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { player.KilledZombies, player.KilledPlayers, player.Score, player.Died });
		// The search starts at index 5, so the first five labels are passed over. The four labels
		// after the name then read kills, player kills, score and deaths.
		int row = GUI.labels.IndexOf("Player", 5);
		Assert.Equal(new[] { "Player", "1", "0", "1", "1" }, GUI.labels.GetRange(row, 5).ToArray());
		Assert.Contains("No team", GUI.labels);
	}

	[Fact]
	public void TheRespawnWindowIsShownAtJoinWaitsThenEnterPutsThePlayerOnTheGround()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi.Build();
		Assert.True(gm.windowManager.IsWindowOpen(EnumNGUIWindow.Respawn.ToString()));
		Assert.True(WindowTests.ngui(EnumNGUIWindow.Respawn));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Respawn);
		Assert.Equal("Building the environment...", window.Find("lblInfo").GetComponent<UILabel>().text);
		Scene.Frames(25);
		// The info label turns from the building text to the join prompt after 25 frames. Enter
		// then hides the window and leaves the player standing on the dirt at y 10.
		Assert.Equal("Press <ENTER> to join the world!", window.Find("lblInfo").GetComponent<UILabel>().text);
		InventoryUi.Key(KeyCode.Return);
		Scene.Frames(1);
		Assert.False(WindowTests.ngui(EnumNGUIWindow.Respawn));
		Assert.Equal(new Vector3(0.5f, 11f, 0.5f), gm.World.GetLocalPlayer().position);
	}

	[Fact]
	public void TheDecalEditorPutsADecalOnTheBlocksFaceAndTheSignEditorOpensForItsTileEntity()
	{
		GameManager gm = Scene.Start(false);
		Vector3i pos = new Vector3i(4, 10, 4);
		GUIWindowEditDecal decals = (GUIWindowEditDecal)gm.windowManager.GetWindow(GUIWindowEditDecal.ID);
		// The block and face are set before opening, so the window edits that face.
		decals.SetBlock(pos, BlockFace.North);
		gm.windowManager.Open(decals, true);
		GUI.Press(" Decal on");
		// 7 is typed during the frame's drawing, and the field is cleared before the Ok press. The
		// result is a decal with texture 7 on the north face.
		GUILayout.SetTextField("7");
		Scene.Frames(1);
		GUILayout.SetTextField(string.Empty);
		GUI.Press("Ok");
		Scene.Frames(1);
		BlockValue block = gm.World.GetBlock(pos);
		Assert.True(block.hasDecal);
		Assert.Equal(7, block.decalTex);
		Assert.Equal(BlockFace.North, block.decalFace);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowEditDecal.ID));
		gm.World.SetBlockRPC(new Vector3i(5, 11, 5), Block.GetBlockValue("storageChest"));
		GUIWindowEditTileEntity sign = (GUIWindowEditTileEntity)gm.windowManager.GetWindow(GUIWindowEditTileEntity.ID);
		// The sign editor opens for the chest's tile entity, and Ok alone closes it.
		sign.SetTileEntity(gm.World.GetTileEntity(new Vector3i(5, 11, 5)));
		gm.windowManager.Open(sign, true);
		GUI.Press("Ok");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowEditTileEntity.ID));
	}

	[Fact]
	public void TheRadialMenuLicenceAndInfoOpenAndClose()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi.Build();
		InventoryUi.Key(KeyCode.Q);
		Assert.True(WindowTests.ngui(EnumNGUIWindow.RadialMenu));
		// Q toggles the radial menu: the first press shows it and the second hides it.
		InventoryUi.Key(KeyCode.Q);
		Assert.False(WindowTests.ngui(EnumNGUIWindow.RadialMenu));
		gm.windowManager.Open(GUIWindowLicense.ID, true);
		GUI.labels.Clear();
		Scene.Frames(1);
		// The licence label is checked verbatim, newline included. Ok then returns to the title
		// menu.
		Assert.Contains("The licence text is not part of this repository.\n", GUI.labels);
		GUI.Press("Ok");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowLicense.ID));
		Assert.True(WindowTests.ngui(EnumNGUIWindow.TitleMenu));
		gm.windowManager.Open(GUIWindowInfo.ID, true);
		GUI.Press("Done");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowInfo.ID));
	}

	[Fact]
	public void AGamePrefFieldLanguageListFadeAndFrameRateDoTheirPart()
	{
		GameManager gm = Scene.Start(false);
		GameObject field = new GameObject("GameName");
		UIInput input = field.AddComponent<UIInput>();
		field.AddComponent<NGuiEdtGamePref>().gamePrefEnumStr = "GameName";
		GameObject password = new GameObject("Password");
		UIInput passwordInput = password.AddComponent<UIInput>();
		password.AddComponent<NGuiEdtGamePref>().gamePrefEnumStr = "PlayerPassword";
		GameObject languages = new GameObject("Languages");
		UIPopupList list = languages.AddComponent<UIPopupList>();
		languages.AddComponent<NGuiLanguageSelection>();
		GameObject faded = new GameObject("Widget");
		// In Unity a component added to an inactive object starts up only once the object is
		// activated. The fade therefore starts up after its Widget is assigned.
		faded.SetActive(false);
		UIWidget widget = faded.AddComponent<UIWidget>();
		faded.AddComponent<NGuiFade>().Widget = widget;
		faded.SetActive(true);
		Scene.Frames(1);
		input.text = "Other World";
		passwordInput.text = "secret";
		// The game name field writes through to GamePrefs, but the password field's text does not
		// become the pref.
		Assert.Equal("Other World", GamePrefs.GetString(EnumGamePrefs.GameName));
		Assert.NotEqual("secret", GamePrefs.GetString(EnumGamePrefs.PlayerPassword));
		// Only English is listed, yet setting the list to German switches the localization. It is
		// set back to English for later tests.
		Assert.Equal(new[] { "English" }, list.items);
		list.value = "German";
		Assert.Equal("German", Localization.language);
		Localization.language = "English";
		// After 120 frames the fade has hidden its widget, and the frame counter reads 20 to one
		// decimal place.
		Scene.Frames(120);
		Assert.False(widget.gameObject.activeSelf);
		Assert.Equal(20f, gm.fps.Counter, 1);
	}
}
