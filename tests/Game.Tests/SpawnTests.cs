/*
 * Checks spawn beds from a client that has joined. JoinBesideABed starts the client and waits out
 * the respawn window's building phase. It then presses Enter to join, places a bed at the shared
 * position and tilts the view onto it. The tests use the bed with E, kill the player with large
 * damage, and pick a button in the respawn window, then read back spawn points and positions.
 */
using UnityEngine;
using Xunit;

public class SpawnTests
{
	/// <summary>
	/// The bed stands on the levelled ground, two blocks north of the player's start column at
	/// (0.5,11,0.5).
	/// </summary>
	private static readonly Vector3i bed = new Vector3i(0, 11, 2);

	/// <summary>A client start with the UI, joined; a spawn bed two blocks north of the player, who looks at it.</summary>
	private static GameManager JoinBesideABed()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi.Build();
		// The join prompt appears only after 25 frames, as the respawn window test shows, so Enter
		// is pressed after that wait.
		Scene.Frames(25);
		InventoryUi.Key(KeyCode.Return);
		gm.World.SetBlockRPC(SpawnTests.bed, Block.GetBlockValue("spawnBed"));
		// Pitch 30 makes the bed the block that is looked at; the frame after it lets the new look
		// take effect.
		gm.World.GetLocalPlayer().rotation = new Vector3(30f, 0f, 0f);
		Scene.Frames(1);
		return gm;
	}

	private static Transform Respawn(string _child)
	{
		return NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Respawn).Find(_child);
	}

	[Fact]
	public void UsingASpawnBedMakesItThePlayersSpawnPointUnlessAnotherPlayerOwnsIt()
	{
		GameManager gm = SpawnTests.JoinBesideABed();
		new Peer("Bob", "222222");
		EntityPlayer bob = gm.World.GetPlayers().Find((EntityPlayer p) => p.EntityName == "Bob");
		// While another player lists the bed as a spawn point, using it gives the local player
		// none. Once that list is cleared, the same use makes the bed the local player's only
		// spawn point.
		bob.SpawnPoints.Add(SpawnTests.bed);
		InventoryUi.Key(KeyCode.E);
		Assert.Empty(gm.World.GetLocalPlayer().SpawnPoints);
		bob.SpawnPoints.Clear();
		InventoryUi.Key(KeyCode.E);
		Assert.Equal(new[] { SpawnTests.bed }, gm.World.GetLocalPlayer().SpawnPoints);
	}

	[Fact]
	public void ADeadPlayerChoosesInTheRespawnWindowToSpawnOnOrNearTheBedOrAtTheStart()
	{
		GameManager gm = SpawnTests.JoinBesideABed();
		EntityPlayer player = gm.World.GetLocalPlayer();
		InventoryUi.Key(KeyCode.E);
		// 500 damage kills the player, and the respawn window shows on the next frame. The bed
		// button appears only after the 25-frame wait.
		player.DamageEntity(null, 500, false);
		Scene.Frames(1);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Respawn).gameObject.activeSelf);
		Scene.Frames(25);
		Assert.True(SpawnTests.Respawn("btnSpawnOnBedroll").gameObject.activeSelf);
		InventoryUi.Key(KeyCode.Return);
		Assert.True(gm.windowManager.IsWindowOpen(EnumNGUIWindow.Respawn.ToString()));
		// Enter alone leaves the window open here, so the choice is made by a click. On the bed
		// puts the player at the bed block's centre with full health.
		InventoryUi.Click(SpawnTests.Respawn("btnSpawnOnBedroll"));
		Scene.Frames(1);
		Assert.Equal(new Vector3(0.5f, 11f, 2.5f), player.position);
		Assert.Equal(player.GetMaxHealth(), player.Health);

		player.DamageEntity(null, 500, false);
		Scene.Frames(26);
		InventoryUi.Click(SpawnTests.Respawn("btnSpawnNearBedroll"));
		Scene.Frames(1);
		// Near the bed is one block east of the bed's centre.
		Assert.Equal(new Vector3(1.5f, 11f, 2.5f), player.position);
		Assert.False(player.IsDead());

		gm.World.SetBlockRPC(SpawnTests.bed, BlockValue.Air);
		player.DamageEntity(null, 500, false);
		Scene.Frames(26);
		// With the bed removed, its button is hidden and Enter spawns at the start position.
		Assert.False(SpawnTests.Respawn("btnSpawnOnBedroll").gameObject.activeSelf);
		InventoryUi.Key(KeyCode.Return);
		Scene.Frames(1);
		Assert.Equal(new Vector3(0.5f, 11f, 0.5f), player.position);

		player.DamageEntity(null, 500, false);
		Scene.Frames(1);
		// The gameover command, typed while the player is dead, closes the respawn window.
		Scene.Type(gm, "gameover");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(EnumNGUIWindow.Respawn.ToString()));
	}
}
