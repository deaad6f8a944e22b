/*
 * Places a liquid block in a started scene, runs frames, and checks by block name how the liquid
 * spreads and settles; the number after a name's colon is the level the tests expect at that spot.
 */
using UnityEngine;
using Xunit;

public class LiquidTests
{
	[Fact]
	public void WaterSpreadsLevelByLevelOnTheFloorAndSettlesStatic()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		world.SetBlockRPC(new Vector3i(0, 11, 0), Block.GetBlockValue("water"));
		// After 12 frames the source is static and only its first neighbour has level 1; after 100
		// more, levels run 1 to 7 along +x and -z, with air at 8 and nothing above.
		Scene.Frames(12);
		Assert.Equal("waterStatic", Scene.BlockAt(world, 0, 11, 0));
		Assert.Equal("water:1", Scene.BlockAt(world, 1, 11, 0));
		Assert.Equal("air", Scene.BlockAt(world, 2, 11, 0));
		Scene.Frames(100);
		for (int x = 1; x < 8; x++)
		{
			Assert.Equal("waterStatic:" + x, Scene.BlockAt(world, x, 11, 0));
			Assert.Equal("waterStatic:" + x, Scene.BlockAt(world, 0, 11, -x));
		}
		Assert.Equal("air", Scene.BlockAt(world, 8, 11, 0));
		Assert.Equal("air", Scene.BlockAt(world, 0, 12, 0));
	}

	[Fact]
	public void WaterHeadsForAHoleAndFallsIntoIt()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		// With a hole at (2,10,0), the water flows only toward it: a single level-1 block, none in
		// other directions, and the hole fills as waterStatic:10.
		world.SetBlockRPC(new Vector3i(2, 10, 0), BlockValue.Air);
		world.SetBlockRPC(new Vector3i(0, 11, 0), Block.GetBlockValue("water"));
		Scene.Frames(40);
		Assert.Equal("waterStatic:1", Scene.BlockAt(world, 1, 11, 0));
		Assert.Equal("air", Scene.BlockAt(world, -1, 11, 0));
		Assert.Equal("air", Scene.BlockAt(world, 0, 11, 1));
		Assert.Equal("waterStatic:10", Scene.BlockAt(world, 2, 10, 0));
	}

	[Fact]
	public void MudSpreadsWithItsOwnRange()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		world.SetBlockRPC(new Vector3i(0, 11, 0), Block.GetBlockValue("mud"));
		// Mud steps 3 levels per block, 3 then 6, and stops after two blocks.
		Scene.Frames(60);
		Assert.Equal("mudStatic", Scene.BlockAt(world, 0, 11, 0));
		Assert.Equal("mudStatic:3", Scene.BlockAt(world, 1, 11, 0));
		Assert.Equal("mudStatic:6", Scene.BlockAt(world, 2, 11, 0));
		Assert.Equal("air", Scene.BlockAt(world, 3, 11, 0));
	}

	[Fact]
	public void StaticWaterMovesAgainWhenANeighbourIsRemoved()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		for (int x = -1; x <= 1; x++)
		{
			for (int z = -1; z <= 1; z++)
			{
				// Stone fills the 3x3 around the source, so the water starts with nowhere to flow.
				world.SetBlockRPC(new Vector3i(x, 11, z), Block.GetBlockValue("stone"));
			}
		}
		world.SetBlockRPC(new Vector3i(0, 11, 0), Block.GetBlockValue("water"));
		Scene.Frames(12);
		Assert.Equal("waterStatic", Scene.BlockAt(world, 0, 11, 0));
		// Removing a neighbour turns the static source back into flowing water at once, before any
		// frame runs.
		world.SetBlockRPC(new Vector3i(1, 11, 0), BlockValue.Air);
		Assert.Equal("water", Scene.BlockAt(world, 0, 11, 0));
		Scene.Frames(30);
		Assert.Equal("waterStatic:1", Scene.BlockAt(world, 1, 11, 0));
		Assert.Equal("waterStatic", Scene.BlockAt(world, 0, 11, 0));
	}
}
