/*
 * Drives buffs end to end through a started scene: eating from the belt, bleeding, poison, network
 * packages and saving stats. Scene.Start, Scene.Frames and InventoryUi.Key stand in for game
 * start, time passing and player input, so each test advances frames between steps and reads
 * health, stats and the buff list afterwards. Buff looks a buff up by class id and Give applies
 * one directly. The two helpers are shared by every test in the class.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BuffTests
{
	/// <summary>
	/// Looks a buff up by class id on the entity's stats; the tests treat a null result as the buff
	/// being absent.
	/// </summary>
	private static MultiBuff Buff(EntityAlive _entity, string _classId)
	{
		return MultiBuff.FindExisingBuff(_entity.Stats, _classId);
	}

	/// <summary>
	/// Applies the named buff class to the entity directly, without going through an item or
	/// message.
	/// </summary>
	private static void Give(EntityAlive _entity, string _classId)
	{
		MultiBuffClassAction.Execute(_entity.entityId, MultiBuffClass.FindClass(_classId), _entity, 1f, false);
	}

	[Fact]
	public void EatingFromTheBeltFeedsThePlayerAndItsBuffStacksThenEndsInItsExpiryBuff()
	{
		GameManager gm = Scene.Start(false);
		EntityPlayer player = gm.World.GetLocalPlayer();
		// Two cans are placed so that the first eating leaves a count of 1 to check and the second
		// empties the slot.
		player.inventory.SetItem(0, ItemClass.GetItem("cannedBeans"), 2);
		// Stomach, water and health start at 50 so each gain can be read as a difference: eating
		// takes stomach 50 to 70 and water 50 to 55.
		player.Stomach.LifeLevel = 50;
		player.Water.LifeLevel = 50;
		player.Health = 50;
		InventoryUi.Key(KeyCode.Mouse1);
		Assert.Equal(70, player.Stomach.LifeLevel);
		Assert.Equal(55, player.Water.LifeLevel);
		Assert.Equal(1, player.inventory.CloneItemStack()[0].count);
		Assert.NotNull(BuffTests.Buff(player, "wellFed"));
		// The wellFed buff heals over time: after 21 frames health has risen from 50 to 51.
		Scene.Frames(21);
		Assert.Equal(51, player.Health);
		InventoryUi.Key(KeyCode.Mouse1);
		Assert.True(player.inventory.CloneItemStack()[0].IsEmpty());
		// Eating a second can while wellFed is active still leaves exactly one buff, so a repeat
		// does not stack a second entry.
		Assert.Single(player.Stats.Buffs);
		Scene.Frames(20);
		Assert.Equal(53, player.Health);
		// Once wellFed runs out it is replaced by its expiry buff sated, and health keeps only a
		// small further gain.
		Scene.Frames(40);
		Assert.Null(BuffTests.Buff(player, "wellFed"));
		Assert.NotNull(BuffTests.Buff(player, "sated"));
		Assert.InRange(player.Health, 53, 55);
		Scene.Frames(45);
		// Sated raises maximum stamina into the 109 to 110 range.
		Assert.InRange(player.Stats.Stamina.Max, 109f, 110f);
	}

	[Fact]
	public void ABleedingBuffTakesHealthEachSecondUntilItEndsAndImmunityOrItsMutexStopIt()
	{
		GameManager gm = Scene.Start(false);
		EntityPlayer player = gm.World.GetLocalPlayer();
		// Health readings show the damage: 95 after 22 frames, then 85 after 80 more, at which
		// point the buff has ended by itself.
		BuffTests.Give(player, "Bleeding");
		Scene.Frames(22);
		Assert.Equal(95, player.Health);
		Scene.Frames(80);
		Assert.Equal(85, player.Health);
		Assert.Null(BuffTests.Buff(player, "Bleeding"));
		BuffTests.Give(player, "Bleeding");
		Scene.Frames(1);
		// A bandaged buff stops the damage, since health stays at 85 over 45 frames, but it leaves
		// the Bleeding buff in place.
		BuffTests.Give(player, "bandaged");
		Scene.Frames(45);
		Assert.Equal(85, player.Health);
		Assert.NotNull(BuffTests.Buff(player, "Bleeding"));
		// Antiseptic removes Bleeding within one frame and then blocks new Bleeding, since the
		// immediate re-apply on the next line finds nothing.
		BuffTests.Give(player, "antiseptic");
		Scene.Frames(1);
		Assert.Null(BuffTests.Buff(player, "Bleeding"));
		BuffTests.Give(player, "Bleeding");
		Assert.Null(BuffTests.Buff(player, "Bleeding"));
		// The category strings are parsed into flags and combined with a bitwise AND: a None
		// result means "disease" shares no flag with "staminaDown" or "sickness".
		Assert.Equal(EnumBuffCategoryFlags.None, MultiBuffAction.ParseCategories("disease") & MultiBuffAction.ParseCategories("staminaDown,sickness"));
		BuffTests.Give(player, "poisoned");
		Scene.Frames(100);
		// Poison damage is checked as a range, 73 to 81, rather than an exact value.
		Assert.InRange(player.Health, 73, 81);
		// After the poison ends, health stays the same for a further 40 frames.
		int health = player.Health;
		Scene.Frames(40);
		Assert.Equal(health, player.Health);
	}

	[Fact]
	public void FoodWithABuffThatDoesNotExistIsEatenWithoutIt()
	{
		GameManager gm = Scene.Start(false);
		string items = System.IO.Path.GetTempFileName();
		// The item sets food 5 and names a buff class that is never defined.
		System.IO.File.WriteAllText(items, "<items><item id=\"4200\" name=\"oddSoup\"><eat food=\"5\" buffs=\"noSuchBuff\" /></item></items>");
		ItemClasses.LoadItems(items);
		// The temporary file is deleted straight after loading, so the item has to be held in
		// memory by then.
		System.IO.File.Delete(items);
		EntityPlayer player = gm.World.GetLocalPlayer();
		player.inventory.SetItem(0, ItemClass.GetItem("oddSoup"), 1);
		player.Stomach.LifeLevel = 10;
		InventoryUi.Key(KeyCode.Mouse1);
		// The food value still applies, taking stomach from 10 to 15, while the unknown buff is
		// dropped without adding an entry.
		Assert.Equal(15, player.Stomach.LifeLevel);
		Assert.Empty(player.Stats.Buffs);
		// Processing a buff message with the unknown name directly also leaves the buff list
		// empty.
		new MultiBuffClassActionMessage(player.entityId, player, "noSuchBuff", 1f, false).Process(gm.World, null);
		Assert.Empty(player.Stats.Buffs);
	}

	[Fact]
	public void AServersBuffsStatsAndSoundsReachThePlayersThatTrackTheEntity()
	{
		// This test starts as a server. Each Peer joins a player under its name, which is why the
		// two players can be found by EntityName, and records the package types it receives.
		GameManager gm = Scene.Start(true);
		Peer alice = new Peer("Alice", "111111");
		Peer bob = new Peer("Bob", "222222");
		EntityPlayer alicePlayer = gm.World.GetPlayers().Find((EntityPlayer p) => p.EntityName == "Alice");
		EntityPlayer bobPlayer = gm.World.GetPlayers().Find((EntityPlayer p) => p.EntityName == "Bob");
		BuffTests.Give(alicePlayer, "Bleeding");
		// Giving a buff on the server sends EntityStatBuff to the affected player, and the later
		// damage tick sends EntityStatChanged.
		Assert.Contains(NetPackageType.EntityStatBuff, alice.packages);
		Scene.Frames(22);
		Assert.Contains(NetPackageType.EntityStatChanged, alice.packages);
		// The package logs are cleared so the sound checks below only see sound packages.
		alice.packages.Clear();
		bob.packages.Clear();
		Network.Send(alice.player, "RPC_NetPackage", new NetPackageAudioManagerClientMessage(alicePlayer.entityId, alicePlayer.entityId, "Misc/hello", AudioManager.EnumSoundPlayMode.OneShot).ToBytes());
		Assert.Contains(NetPackageType.AudioManagerClientMessage, bob.packages);
		// The sound, aimed at Alice's own entity, reaches Bob but is not echoed back to Alice, its
		// sender.
		Assert.DoesNotContain(NetPackageType.AudioManagerClientMessage, alice.packages);

		// Bob is moved 1000 units away so that he no longer tracks the rock dropped at the origin
		// and receives no sound aimed at it.
		bobPlayer.position = new Vector3(1000f, 0f, 0f);
		gm.DropEntityItemServer((int)ItemClass.GetItem("rock").rawData, 1, Vector3.zero, Vector3.zero, Vector3.zero, 60f, alicePlayer.entityId);
		EntityItem item = (EntityItem)Object.FindObjectOfType(typeof(EntityItem));
		Scene.Frames(3);
		bob.packages.Clear();
		Network.Send(alice.player, "RPC_NetPackage", new NetPackageAudioManagerClientMessage(alicePlayer.entityId, item.entityId, "Misc/hello", AudioManager.EnumSoundPlayMode.OneShot).ToBytes());
		Assert.Empty(bob.packages);
		bobPlayer.position = new Vector3(2f, 0f, 0f);
		// Once Bob is back within 2 units and the tracker has updated the item's position, a sound
		// on the rock reaches him.
		gm.World.entityTracker.UpdateEntityPosition(item, item.position, Vector3.zero);
		Scene.Frames(3);
		Network.Send(alice.player, "RPC_NetPackage", new NetPackageAudioManagerClientMessage(alicePlayer.entityId, item.entityId, "Misc/hello", AudioManager.EnumSoundPlayMode.OneShot).ToBytes());
		Assert.Contains(NetPackageType.AudioManagerClientMessage, bob.packages);
		// A zombie spawned 3 units from the origin is tracked by Bob straight away, so its sound
		// reaches him without any tracker update.
		Entity zombie = EntityFactory.CreateEntity(EntityClass.FromString("zombie"), new Vector3(3f, 0f, 0f));
		gm.World.SpawnEntityInWorld(zombie, false);
		bob.packages.Clear();
		Network.Send(alice.player, "RPC_NetPackage", new NetPackageAudioManagerClientMessage(alicePlayer.entityId, zombie.entityId, "Misc/hello", AudioManager.EnumSoundPlayMode.OneShot).ToBytes());
		Assert.Contains(NetPackageType.AudioManagerClientMessage, bob.packages);
	}

	[Fact]
	public void BuffsAndTheirModifiersSurviveASaveAndALoad()
	{
		GameManager gm = Scene.Start(false);
		EntityPlayer player = gm.World.GetLocalPlayer();
		BuffTests.Give(player, "Bleeding");
		BuffTests.Give(player, "sated");
		// The stats are saved 21 frames in, by which point one bleed tick has already landed.
		Scene.Frames(21);
		MemoryStream saved = new MemoryStream();
		player.Stats.Write(new BinaryWriter(saved));
		// The stats are read into a new player that has been added to the world, so the loaded
		// buffs keep ticking on it.
		EntityPlayer loaded = new GameObject("Loaded").AddComponent<EntityPlayer>();
		gm.World.AddPlayer(loaded);
		loaded.Stats.Read(new BinaryReader(new MemoryStream(saved.ToArray())));
		Assert.Equal(95, loaded.Health);
		// The buff order is preserved, and Bleeding's duration timer comes back at about 1 elapsed
		// unit.
		Assert.Equal(new[] { "Bleeding", "sated" }, loaded.Stats.Buffs.ConvertAll((Buff b) => ((MultiBuff)b).MultiBuffClass.Id));
		Assert.InRange(((BuffTimerDuration)loaded.Stats.Buffs[0].Timer).Elapsed, 1f, 1.1f);
		Assert.Single(loaded.Stats.Health.Modifiers);
		Scene.Frames(41);
		// Bleeding carries on from its saved point and reaches 85, the same end value as in the
		// bleeding test.
		Assert.Equal(85, loaded.Health);
		Assert.InRange(loaded.Stats.Stamina.Max, 109f, 110f);
		// Unlinking sated removes its stamina bonus within one frame, taking the maximum back to
		// 100.
		BuffTests.Buff(loaded, "sated").Unlink();
		Scene.Frames(1);
		Assert.Equal(100f, loaded.Stats.Stamina.Max);
	}
}
