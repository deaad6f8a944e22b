/*
 * Exercises block behaviour on the world that Scene.Start builds. Tests place and remove blocks
 * with SetBlockRPC, then apply damage, collisions, activation commands and placement checks. They
 * read the results back as block names through Scene.BlockAt, and the dropped items as EntityItem
 * entities. The asserts read the ground as fertileDirt at y 10 over stone at y 9, so blocks go in
 * from y 11 up. Peers are joined where an EntityPlayer must place, hit or activate.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BlockTests
{
	/// <summary>
	/// Looks a block value up by block name.
	/// </summary>
	private static BlockValue bv(string _name)
	{
		return Block.GetBlockValue(_name);
	}

	/// <summary>
	/// Dropped items are the world's EntityItem entities, in the world's order.
	/// </summary>
	private static List<EntityItem> drops(World _world)
	{
		return _world.GetEntities().FindAll((Entity e) => e is EntityItem).ConvertAll((Entity e) => (EntityItem)e);
	}

	/// <summary>
	/// Returns null if joining added no player with that name.
	/// </summary>
	private static EntityPlayer join(GameManager _gm, string _name, string _id)
	{
		new Peer(_name, _id);
		return _gm.World.GetPlayers().Find((EntityPlayer p) => p.EntityName == _name);
	}

	[Fact]
	public void ColumnsAndTrunksFillUpwardsAndGoAsAWhole()
	{
		World world = Scene.Start().World;
		world.SetBlockRPC(new Vector3i(0, 11, 0), bv("woodColumn"));
		// A column at y 11 fills two cells above with its ":1" form, three tall in all.
		Assert.Equal(new[] { "woodColumn", "woodColumn:1", "woodColumn:1", "air" }, new[] { Scene.BlockAt(world, 0, 11, 0), Scene.BlockAt(world, 0, 12, 0), Scene.BlockAt(world, 0, 13, 0), Scene.BlockAt(world, 0, 14, 0) });
		// Removing the top cell clears the whole column, base included.
		world.SetBlockRPC(new Vector3i(0, 13, 0), BlockValue.Air);
		Assert.Equal(new[] { "air", "air", "air" }, new[] { Scene.BlockAt(world, 0, 11, 0), Scene.BlockAt(world, 0, 12, 0), Scene.BlockAt(world, 0, 13, 0) });

		world.SetBlockRPC(new Vector3i(5, 11, 5), bv("treeTrunk"));
		// A trunk at y 11 reaches y 14, and removing its base clears all above it.
		Assert.Equal("treeTrunk:1", Scene.BlockAt(world, 5, 14, 5));
		world.SetBlockRPC(new Vector3i(5, 11, 5), BlockValue.Air);
		Assert.Equal(new[] { "air", "air", "air" }, new[] { Scene.BlockAt(world, 5, 12, 5), Scene.BlockAt(world, 5, 13, 5), Scene.BlockAt(world, 5, 14, 5) });
	}

	[Fact]
	public void PlantsDropOrVanishWithoutFertileGroundAndRandomizeTheirState()
	{
		World world = Scene.Start().World;
		world.SetBlockRPC(new Vector3i(0, 11, 0), bv("grassPlant"));
		world.SetBlockRPC(new Vector3i(2, 11, 0), bv("flowerRandom"));
		// Stone beside the plant, not under it, leaves the plant alone.
		world.SetBlockRPC(new Vector3i(0, 10, 1), bv("stone"));
		Assert.Equal("grassPlant", Scene.BlockAt(world, 0, 11, 0));
		world.SetBlockRPC(new Vector3i(0, 10, 0), bv("stone"));
		world.SetBlockRPC(new Vector3i(2, 10, 0), bv("stone"));
		Assert.Equal("air", Scene.BlockAt(world, 0, 11, 0));
		Assert.Equal("air", Scene.BlockAt(world, 2, 11, 0));
		// With stone below, both plants go, but only the grass plant drops an item.
		List<EntityItem> items = drops(world);
		Assert.Single(items);
		Assert.Equal(bv("grassPlant").type, items[0].itemStack.itemValue.type);

		Block flower = Block.list[bv("flowerRandom").type];
		// With the same seed the meta equals one Next(15) draw, so it lies in 0 to 14.
		Assert.Equal(new System.Random(7).Next(15), flower.RandomizeValue(bv("flowerRandom"), new System.Random(7)).meta);
	}

	[Fact]
	public void DamageAddsUpThenTheBlockDowngradesOrGoesAndDrops()
	{
		World world = Scene.Start().World;
		Vector3i pos = new Vector3i(0, 9, 0);
		Block stone = Block.list[world.GetBlock(pos).type];
		// 100.4 damage is stored and returned as 100, and the stone stays.
		Assert.Equal(100, stone.DamageBlock(world, pos, world.GetBlock(pos), 100.4f, 1));
		Assert.Equal(100, world.GetBlock(pos).damage);
		// The next 160 brings it to 260; the stone turns to fertileDirt at damage 0, and the call
		// returns 0.
		Assert.Equal(0, stone.DamageBlock(world, pos, world.GetBlock(pos), 160f, 1));
		Assert.Equal("fertileDirt", Scene.BlockAt(world, 0, 9, 0));
		Assert.Equal(0, world.GetBlock(pos).damage);
		Block dirt = Block.list[bv("fertileDirt").type];
		// Dirt has nothing to turn into, so it breaks and the call returns MaxBlockDamage.
		Assert.Equal((int)Constants.MaxBlockDamage, dirt.DamageBlock(world, pos, world.GetBlock(pos), 300f, 1));
		Assert.Equal("air", Scene.BlockAt(world, 0, 9, 0));
		List<EntityItem> items = drops(world);
		Assert.Equal(2, items.Count);
		// Each break drops its own block's item, stone first.
		Assert.Equal(new[] { bv("stone").type, bv("fertileDirt").type }, items.ConvertAll((EntityItem i) => i.itemStack.itemValue.type));
		Assert.Equal(Constants.ItemDropLifetime, items[0].lifetime);
	}

	[Fact]
	public void DamagingStagesMoveOnAtEachHitHurtAndEndDestroyed()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		EntityPlayer player = join(gm, "Hitter", "100001");
		Vector3i pos = new Vector3i(0, 11, 0);
		Block stage0 = Block.list[bv("spikesStage0").type];
		// Placing sets the damage to the stage number.
		Assert.Equal(0, stage0.OnBlockPlaced(world, pos, bv("spikesStage0"), player).damage);
		Assert.Equal(2, stage0.OnBlockPlaced(world, pos, bv("spikesStage2"), player).damage);
		world.SetBlockRPC(pos, bv("spikesStage0"));
		player.Health = 1000;
		List<string> seen = new List<string>();
		for (int hit = 0; hit < 6; hit++)
		{
			BlockValue current = world.GetBlock(pos);
			Block.list[current.type].OnEntityCollidedWithBlock(world, 0, 11, 0, current, player);
			seen.Add(Scene.BlockAt(world, 0, 11, 0) + "/" + world.GetBlock(pos).damage + "/" + player.Health);
		}
		// Each hit raises the stage or, on the last stage, the damage by one, and hurts 5 less
		// than the last: 35, 30, 25, 20, 15, then 10 on the sixth hit, which breaks the block.
		Assert.Equal(new[] { "spikesStage1/1/965", "spikesStage2/2/935", "spikesStage2/3/910", "spikesStage2/4/890", "spikesStage2/5/875", "air/0/865" }, seen);
		Assert.Single(drops(world));
	}

	[Fact]
	public void EachBlockClassHasItsOwnPlacementRule()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		System.Func<string, int, int, int, bool> canPlace = (string _name, int _x, int _y, int _z) => Block.list[bv(_name).type].CanPlaceBlockAt(world, new Vector3i(_x, _y, _z), bv(_name));
		world.SetBlockRPC(new Vector3i(0, 11, 0), bv("water"));
		world.SetBlockRPC(new Vector3i(4, 10, 0), BlockValue.Air);
		// Stone may replace water but not ground.
		Assert.True(canPlace("stone", 0, 11, 0));
		Assert.False(canPlace("stone", 0, 10, 0));
		Assert.True(canPlace("spikesStage0", 3, 11, 0));
		// Spikes are refused over the hole made at (4,10,0).
		Assert.False(canPlace("spikesStage0", 4, 11, 0));
		Assert.True(canPlace("grassPlant", 3, 11, 0));
		// Grass is refused inside the ground and in the hole.
		Assert.False(canPlace("grassPlant", 3, 10, 4) || canPlace("grassPlant", 4, 10, 0));
		world.SetBlockRPC(new Vector3i(6, 10, 1), BlockValue.Air);
		world.SetBlockRPC(new Vector3i(6, 11, 1), bv("stone"));
		// At (6,11,0) the bed is refused beside the stone and the hole at z 1, while (6,11,3) is
		// clear.
		Assert.False(canPlace("spawnBed", 6, 11, 0));
		Assert.True(canPlace("spawnBed", 6, 11, 3));
		world.SetBlockRPC(new Vector3i(10, 11, 10), bv("treeTrunk"));
		// From the trunk at (10,11,10), 3 off in both x and z is refused and 4 off along x is
		// allowed.
		Assert.False(canPlace("treeTrunk", 13, 11, 7));
		Assert.True(canPlace("treeTrunk", 14, 11, 10));
	}

	[Fact]
	public void ExplosivesGoOffAfterTheirDelayAndDamageWhatIsInRange()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		EntityPlayer player = join(gm, "Bystander", "100002");
		player.position = new Vector3(0f, 11f, 2f);
		world.SetBlockRPC(new Vector3i(0, 11, 0), bv("explosiveBarrel"));
		world.SetBlockRPC(new Vector3i(0, 11, 3), bv("stone"));
		Block.list[bv("explosiveBarrel").type].OnEntityCollidedWithBlock(world, 0, 11, 0, world.GetBlock(0, 11, 0), player);
		// The collision only sets the barrel off; it blows during the frames.
		Assert.Equal("explosiveBarrel", Scene.BlockAt(world, 0, 11, 0));
		Scene.Frames(3);
		// The blast clears the barrel and the ground beside it but spares stone 3 away and dirt at
		// (2,10,1); the player 2 away ends at health 50.
		Assert.Equal(new[] { "air", "air", "air", "stone" }, new[] { Scene.BlockAt(world, 0, 11, 0), Scene.BlockAt(world, 0, 10, 0), Scene.BlockAt(world, 1, 10, 0), Scene.BlockAt(world, 0, 11, 3) });
		Assert.Equal("fertileDirt", Scene.BlockAt(world, 2, 10, 1));
		Assert.Equal(50, player.Health);

		world.SetBlockRPC(new Vector3i(10, 11, 0), bv("timedCharge"));
		Block charge = Block.list[bv("timedCharge").type];
		// A zero-damage hit does not set the charge off.
		charge.DamageBlock(world, new Vector3i(10, 11, 0), world.GetBlock(10, 11, 0), 0f, player.entityId);
		Scene.Frames(3);
		Assert.Equal("timedCharge", Scene.BlockAt(world, 10, 11, 0));
		charge.DamageBlock(world, new Vector3i(10, 11, 0), world.GetBlock(10, 11, 0), 1f, player.entityId);
		Scene.Frames(10);
		Assert.Equal("air", Scene.BlockAt(world, 10, 11, 0));
		// After a hit of 1 it blows: the block below takes 100 damage, one 2 along z none.
		Assert.Equal(100, world.GetBlock(10, 10, 0).damage);
		Assert.Equal(0, world.GetBlock(10, 10, 2).damage);
	}

	[Fact]
	public void LockableContainersBelongToWhoPlacedThemAndLockForOthers()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		EntityPlayer owner = join(gm, "Owner", "200001");
		EntityPlayer other = join(gm, "Other", "200002");
		Vector3i pos = new Vector3i(0, 11, 0);
		Block chest = Block.list[bv("storageChest").type];
		world.SetBlockRPC(pos, bv("storageChest"));
		chest.PlaceBlock(world, pos, bv("storageChest"), owner);
		SecureTileEntity te = (SecureTileEntity)world.GetTileEntity(pos);
		Assert.Equal(8, te.items.Length);
		Assert.True(te.IsOwner("200001"));
		System.Func<EntityPlayer, string> enabled = (EntityPlayer _p) => string.Join(",", System.Array.ConvertAll(chest.GetBlockActivationCommands(world, bv("storageChest"), pos, _p), (BlockActivationCommand c) => c.enabled ? c.text : "-"));
		// The commands are search, lock, unlock and keypad, with "-" for a disabled one; only the
		// owner gets lock and keypad.
		Assert.Equal("Search,lock,-,keypad", enabled(owner));
		Assert.Equal("Search,-,-,-", enabled(other));

		// Command 1 locks, 0 searches and 2 unlocks.
		Assert.True(chest.OnBlockActivated(1, world, pos, 0, bv("storageChest"), owner));
		Assert.True(te.IsLocked());
		Assert.Equal("Search,-,unlock,keypad", enabled(owner));
		// A locked chest refuses other players' search and records nothing.
		Assert.False(chest.OnBlockActivated(0, world, pos, 0, bv("storageChest"), other));
		Assert.Empty(gm.lockedTileEntities);
		Assert.True(chest.OnBlockActivated(0, world, pos, 0, bv("storageChest"), owner));
		// The owner's search records its entity id under the chest's position.
		Assert.Equal(owner.entityId, gm.lockedTileEntities[pos]);
		Assert.True(chest.OnBlockActivated(2, world, pos, 0, bv("storageChest"), owner));
		Assert.False(te.IsLocked());
		Vector3i placed = new Vector3i(2, 11, 0);
		world.SetBlockRPC(placed, bv("storageChest"));
		// Placed with no player, the chest is not player storage.
		chest.PlaceBlock(world, placed, bv("storageChest"), null);
		Assert.False(((SecureTileEntity)world.GetTileEntity(placed)).bPlayerStorage);
	}

	[Fact]
	public void SpawnPointsSetTheActivatorsSpawnAndRefuseOtherPlayers()
	{
		GameManager gm = Scene.Start();
		World world = gm.World;
		EntityPlayer alice = join(gm, "Alice", "300001");
		EntityPlayer bob = join(gm, "Bob", "300002");
		Vector3i pos = new Vector3i(0, 11, 0);
		BlockValue bed = bv("spawnBed");
		bed.rotation = 1;
		world.SetBlockRPC(pos, bed);
		Block spawnBed = Block.list[bed.type];
		Assert.True(spawnBed.OnBlockActivated(world, pos, 0, bed, alice));
		Assert.Equal(new List<Vector3i> { pos }, alice.SpawnPoints);
		Assert.Equal(alice.SpawnPoints.GetKey(0), alice.selectedSpawnPointKey);
		// With rotation 1 the bed's second cell is at x 1.
		Assert.Equal("spawnBed", Scene.BlockAt(world, 1, 11, 0));
		Assert.False(spawnBed.OnBlockActivated(world, pos, 0, bed, bob));
		Assert.Empty(bob.SpawnPoints);
		// Another player is refused, and the activation text names the owner.
		Assert.Equal("useSpawn is owned by Alice", spawnBed.GetActivationText(world, bed, pos, bob));
		world.SetBlockRPC(pos, BlockValue.Air);
		// Removing the bed takes it out of the owner's spawn points.
		Assert.Empty(alice.SpawnPoints);
	}
}
