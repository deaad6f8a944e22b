/*
 * Checks both start modes. A dedicated start has a world whose gameTime grows by one each frame. A
 * client start links its local player to that world, and Shutdown sets the quitting flag.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void DedicatedStartCreatesTheWorldAndItsTimeAdvancesOverFrames()
	{
		GameManager gm = Scene.Start(true);
		Assert.True(GameManager.IsDedicatedServer);
		Assert.NotNull(gm.World);
		ulong before = gm.World.gameTime;
		Scene.Frames(3);
		Assert.Equal(before + 3, gm.World.gameTime);
	}

	[Fact]
	public void ClientStartPutsTheLocalPlayerIntoTheWorldAndShutdownQuits()
	{
		GameManager gm = Scene.Start(false);
		Assert.False(GameManager.IsDedicatedServer);
		EntityPlayer player = gm.World.GetLocalPlayer();
		Assert.Same(gm.World, player.world);
		Assert.Equal(player.entityId, gm.World.GetLocalPlayerId());
		gm.Shutdown();
		Assert.True(Application.isQuitting);
	}
}
