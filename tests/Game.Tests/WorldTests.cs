/*
 * Tests of world behaviour in which each test first calls Scene.Start and then works on the world
 * it returns. The tests check that every block in blocks.xml loads under its name, that block
 * changes notify the old, new and neighbouring blocks, and that scheduled ticks run when their
 * delay has passed. They also check ChunkBlockAccess reads and that the convertdtm command writes
 * region files that match the heights in the map. RecordingBlock turns each notification into a
 * string, so a test can compare the whole call sequence in order with one assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>A block that notes what the world tells it.</summary>
	private class RecordingBlock : Block
	{
		/// <summary>
		/// Notifications are appended as they arrive, so the assertions check their order as well
		/// as their content.
		/// </summary>
		public List<string> calls = new List<string>();

		public override void OnBlockAdded(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
		{
			this.calls.Add("added " + _y + " m" + _blockValue.meta);
		}

		public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
		{
			this.calls.Add("removed " + _y);
		}

		public override void OnBlockValueChanged(WorldBase _world, int _x, int _y, int _z, BlockValue _oldBlockValue, BlockValue _newBlockValue)
		{
			this.calls.Add("changed " + _y + " m" + _oldBlockValue.meta + ">m" + _newBlockValue.meta);
		}

		public override void OnNeighborBlockChange(WorldBase _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
		{
			this.calls.Add("neighbour " + _myBlockPos.y + " of " + _blockPosThatChanged.y + " t" + _oldNeighborBlockValue.type + ">t" + _newNeighborBlockValue.type);
		}

		public override void UpdateTick(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue)
		{
			this.calls.Add("tick " + _x);
		}
	}

	/// <summary>
	/// The id and name are set before Init, and ids 100 and 101 are the types the tests later place
	/// through new BlockValue(100u) and new BlockValue(101u).
	/// </summary>
	private static RecordingBlock register(int _id)
	{
		RecordingBlock block = new RecordingBlock();
		block.blockID = _id;
		block.SetBlockName("recording" + _id);
		block.Init();
		return block;
	}

	[Fact]
	public void EveryBlockOfTheDataLoadsUnderItsNameAndUnknownNamesAreAir()
	{
		Scene.Start();
		XmlDocument doc = new XmlDocument();
		doc.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "Config", "blocks.xml"));
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("block"))
		{
			// The name attribute may list several comma-separated names, and only the first one is
			// looked up.
			BlockValue blockValue = Block.GetBlockValue(e.GetAttribute("name").Split(',')[0]);
			Assert.Equal(int.Parse(e.GetAttribute("id")), blockValue.type);
			Assert.Equal(e.GetAttribute("class"), Block.list[blockValue.type].GetType().Name);
		}
		Assert.Equal(BlockValue.Air, Block.GetBlockValue("noSuchBlock"));
		// The test expects whiteStone to share the type of "stone" and differ from it only by meta
		// 1.
		Assert.Equal(Block.GetBlockValue("stone").type, BlockValue.whiteStone.type);
		Assert.Equal(1, BlockValue.whiteStone.meta);
	}

	[Fact]
	public void SetBlockRpcTellsTheOldTheNewAndTheNeighbouringBlocks()
	{
		GameManager gm = Scene.Start();
		RecordingBlock a = WorldTests.register(100);
		RecordingBlock b = WorldTests.register(101);
		World world = gm.World;
		world.SetBlockRPC(new Vector3i(3, 20, 3), new BlockValue(100u));
		BlockValue withMeta = new BlockValue(100u);
		withMeta.meta = 2;
		// Setting the same type again with only a new meta is expected to produce one "changed
		// m0>m2" call rather than a remove followed by an add.
		world.SetBlockRPC(new Vector3i(3, 20, 3), withMeta);
		world.SetBlockRPC(new Vector3i(3, 21, 3), new BlockValue(101u));
		world.SetBlockRPC(new Vector3i(3, 20, 3), BlockValue.Air);
		// Block a sees its own add, its meta change, and the neighbour event when air (t0) at y=21
		// becomes 101. Its removal at the end is also recorded. Block b never sees the meta
		// change, because that happened before b was placed.
		Assert.Equal(new[] { "added 20 m0", "changed 20 m0>m2", "neighbour 20 of 21 t0>t101", "removed 20" }, a.calls);
		Assert.Equal(new[] { "added 21 m0", "neighbour 21 of 20 t100>t0" }, b.calls);
		Assert.Equal(BlockValue.Air, world.GetBlock(3, 20, 3));
		Assert.Equal(101, world.GetBlock(3, 21, 3).type);
	}

	[Fact]
	public void ScheduledTicksRunWhenGameTimeReachesThemInOrder()
	{
		GameManager gm = Scene.Start();
		RecordingBlock block = WorldTests.register(100);
		World world = gm.World;
		for (int x = 1; x <= 3; x++)
		{
			world.SetBlockRPC(new Vector3i(x, 20, 0), new BlockValue(100u));
		}
		// Clearing drops the three "added" entries from placement, so only tick calls remain.
		block.calls.Clear();
		// The delays are 5, 2 and 2. After one frame nothing has run. After two frames x=2 and x=3
		// have run, in the order they were scheduled. After five frames in total, x=1 has also
		// run.
		world.GetWBT().ScheduleBlockTick(new Vector3i(1, 20, 0), 100, 5);
		world.GetWBT().ScheduleBlockTick(new Vector3i(2, 20, 0), 100, 2);
		world.GetWBT().ScheduleBlockTick(new Vector3i(3, 20, 0), 100, 2);
		Scene.Frames(1);
		Assert.Empty(block.calls);
		Scene.Frames(1);
		Assert.Equal(new[] { "tick 2", "tick 3" }, block.calls);
		Scene.Frames(3);
		Assert.Equal(new[] { "tick 2", "tick 3", "tick 1" }, block.calls);
	}

	[Fact]
	public void ChunkBlockAccessReadsTheWorldsBlocksAndWhiteStoneOutsideTheHeights()
	{
		GameManager gm = Scene.Start();
		gm.World.SetBlockRPC(new Vector3i(-1, 11, -1), Block.GetBlockValue("water"));
		ChunkBlockAccess access = new ChunkBlockAccess(2);
		// The bounds span x and z from -16 to 15 and y from 0 to 255. The test expects y=-1 and
		// y=256 to read as whiteStone, and x=20 to still read world terrain.
		access.Init(gm.World, -16, 0, -16, 15, 255, 15);
		Assert.Equal(Block.GetBlockValue("water").type, access.GetBlock(-1, 11, -1).type);
		Assert.Equal(Block.GetBlockValue("fertileDirt"), access.GetBlock(5, 10, -7));
		Assert.Equal(Block.GetBlockValue("stone"), access.GetBlock(20, 3, 20));
		Assert.Equal(BlockValue.whiteStone, access.GetBlock(0, -1, 0));
		Assert.Equal(BlockValue.whiteStone, access.GetBlock(0, 256, 0));
	}

	[Fact]
	public void ConvertDtmWritesRegionFilesThatReadBackWithTheMapsHeights()
	{
		// A unique temporary data path keeps region files from separate runs apart, and the
		// finally block deletes it even when an assertion fails.
		string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid());
		Application.persistentDataPath = dataPath;
		try
		{
			GameManager gm = Scene.Start();
			Scene.Type(gm, "convertdtm");
			Texture2D map = (Texture2D)Resources.Load("Data/Worlds/Navezgane/dtm");
			Color[] pixels = map.GetPixels();
			RegionFileManager regions = new RegionFileManager(SaveGameLocator.GetSaveGameRegionDirDefault("Navezgane"), null, 0, false);
			foreach (Vector2i c in new[] { new Vector2i(-1, -1), new Vector2i(0, 0), new Vector2i(-1, 0) })
			{
				Chunk chunk = regions.GetChunkSync(c.x, c.y);
				for (int x = 0; x < 16; x += 5)
				{
					for (int z = 0; z < 16; z += 3)
					{
						// The +16 offset maps chunk -1 to pixels 0 to 15. For example, c.x=-1 and
						// x=5 give px=-16+5+16=5.
						int px = c.x * 16 + x + 16;
						int pz = c.y * 16 + z + 16;
						// Grayscale in the range 0 to 1 is scaled by 255 and truncated to a byte.
						// The pixel array is read row by row, so its index is width*pz+px.
						byte height = (byte)(pixels[map.width * pz + px].grayscale * 255f);
						Assert.Equal(height, chunk.GetHeight(x, z));
						Assert.Equal(Block.GetBlockValue("stone"), chunk.GetBlock(x, height, z));
						Assert.Equal(BlockValue.Air, chunk.GetBlock(x, height + 1, z));
					}
				}
			}
		}
		finally
		{
			Directory.Delete(dataPath, true);
		}
	}
}
