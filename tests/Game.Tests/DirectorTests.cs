/*
 * Tests the AI director and the debug editing windows by typing console commands, stepping frames
 * and then checking the entities, positions and windows that result. Horde tests place the player
 * and a stone wall, then check spawn distance, the computed path and arrival. The debug tests
 * place a camera, press GUI buttons or set UI sliders, and read the resulting entity or spawn
 * point state.
 */
using UnityEngine;
using Xunit;

public class DirectorTests
{
	[Fact]
	public void TheNextWanderingHordeIsDueADayAfterTheStart()
	{
		GameManager gm = Scene.Start();
		Assert.Contains("Next wandering horde: day 2, 00:00", Scene.Type(gm, "shownexthordetime"));
	}

	[Fact]
	public void AnAirDropsPlaneCrossesTheMapAndItsCrateLandsOnTheGround()
	{
		GameManager gm = Scene.Start();
		Scene.Type(gm, "spawnairdrop");
		EntitySupplyPlane plane = (EntitySupplyPlane)Object.FindObjectOfType(typeof(EntitySupplyPlane));
		// The plane starts 48 units along negative x, compared with a precision of 0 decimal
		// places.
		Assert.Equal(-48f, plane.position.x, 0);
		Scene.Frames(100);
		EntitySupplyCrate crate = (EntitySupplyCrate)Object.FindObjectOfType(typeof(EntitySupplyCrate));
		// After 100 frames the crate is over x 0 to 1 and still falling, and after 130 more it
		// rests at y 11 and the plane has been removed from the world.
		Assert.InRange(crate.position.x, 0f, 1f);
		Assert.False(crate.onGround);
		Scene.Frames(130);
		Assert.True(crate.onGround);
		Assert.Equal(11f, crate.position.y);
		Assert.Null(gm.World.GetEntity(plane.entityId));
	}

	[Fact]
	public void AWanderingHordeWithoutPlayersSaysSoAndSpawnsNothing()
	{
		GameManager gm = Scene.Start();
		// Debug output is switched on so the "no players" message is printed, and it is switched
		// back off in finally whatever the result.
		AIDirector.DebugOutput = true;
		try
		{
			Assert.Contains("AIDirector: no players, no wandering horde", Scene.Type(gm, "spawnwanderinghorde"));
		}
		finally
		{
			AIDirector.DebugOutput = false;
		}
		Assert.Null(Object.FindObjectOfType(typeof(EntityZombie)));
	}

	[Fact]
	public void AWanderingHordeComesFromAwayAndWalksRoundAWallToThePlayer()
	{
		GameManager gm = Scene.Start(false);
		gm.World.GetLocalPlayer().position = new Vector3(0.5f, 11f, 0.5f);
		// Builds a stone wall at x 15, running from z -6 to 6 and 3 blocks high from y 11, between
		// the player near the origin and the horde.
		for (int z = -6; z <= 6; z++)
		{
			for (int y = 11; y <= 13; y++)
			{
				gm.World.SetBlockRPC(new Vector3i(15, y, z), Block.GetBlockValue("stone"));
			}
		}
		Scene.Type(gm, "spawnwanderinghorde");
		Object[] zombies = Object.FindObjectsOfType(typeof(EntityZombie));
		Assert.Equal(3, zombies.Length);
		foreach (Object o in zombies)
		{
			EntityZombie zombie = (EntityZombie)o;
			// Each of the 3 zombies spawns more than 25 units away, and none of its path points
			// lies in a wall column.
			Assert.True(Vector3.Distance(zombie.position, gm.World.GetLocalPlayer().position) > 25f);
			Assert.All(zombie.path.points, (PathPoint p) => Assert.False(p.xCoord == 15 && p.zCoord >= -6 && p.zCoord <= 6));
		}
		// After 400 frames every zombie is within 2 units of the player.
		Scene.Frames(400);
		foreach (Object o in zombies)
		{
			Assert.True(Vector3.Distance(((EntityZombie)o).position, gm.World.GetLocalPlayer().position) < 2f);
		}
	}

	[Fact]
	public void TheDebugMenuOpensTheSpawnWindowWhichSpawnsAtTheLookedAtBlockAndAStartPointGetsItsHeading()
	{
		GameManager gm = Scene.Start(false);
		GameObject eye = new GameObject("Camera");
		eye.AddComponent<Camera>();
		// The camera sits above block (0, 11, 0) and is pitched 45 degrees down, so the block it
		// looks at is in front of it along z.
		eye.transform.position = new Vector3(0.5f, 13f, 0.5f);
		eye.transform.eulerAngles = new Vector3(45f, 0f, 0f);
		Scene.Type(gm, "dm");
		Scene.Frames(1);
		Assert.True(gm.windowManager.IsWindowOpen(SpawnDebugWindow.WindowId));
		GUI.Press("zombie");
		Scene.Frames(1);
		EntityZombie zombie = (EntityZombie)Object.FindObjectOfType(typeof(EntityZombie));
		// The zombie appears in block (0, 12, 2), one above the start point at (0, 11, 2) whose
		// heading is set later.
		Assert.Equal(new Vector3i(0, 12, 2), World.worldToBlockPos(zombie.position));
		GUI.Press("Level Start Point");
		Scene.Frames(1);
		GUI.Press("StartPoint");
		Scene.Frames(1);
		Assert.True(gm.windowManager.IsWindowOpen(SpawnPointPropsWindow.WindowId));
		// The slider value of 270 becomes the start point's heading.
		GUILayout.SetSlider(270f);
		Scene.Frames(1);
		Assert.Equal(270f, gm.World.spawnPointList.Find(new Vector3i(0, 11, 2)).spawnPosition.heading);
		Assert.Null(Record.Exception(() => gm.windowManager.GetWindow(PlaceholderWindow.WindowId).OnGUI(true)));
		// Typing "dm" again closes both debug windows.
		Scene.Type(gm, "dm");
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(SpawnDebugWindow.WindowId));
		Assert.False(gm.windowManager.IsWindowOpen(SpawnPointPropsWindow.WindowId));
	}

	[Fact]
	public void TheEntityEditorTurnsMovesHealsAndDeletesAnEntity()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		EntityZombie zombie = (EntityZombie)EntityFactory.CreateEntity(EntityClass.FromString("zombie"), new Vector3(5.5f, 11f, 5.5f));
		gm.World.SpawnEntityInWorld(zombie, false);
		NGuiWdwEntityEdit editor = gm.windowManager.GetWindow<NGuiWdwEntityEdit>(EnumNGUIWindow.EditEntity.ToString());
		editor.SetEntity(zombie);
		gm.windowManager.Open(editor, true);
		// Slider values are fractions: yaw 0.25 gives 90 degrees, and health 0.5 gives 50.
		ui.yaw.sliderValue = 0.25f;
		Assert.Equal(90f, zombie.rotation.y, 3);
		ui.health.sliderValue = 0.5f;
		Assert.Equal(50, zombie.Health);
		ui.editMove.GetComponent<UICheckbox>().isChecked = true;
		InventoryUi.Click(ui.editMove.transform);
		// Holding W for 10 frames moves the zombie from x 5.5 to between 5.7 and 5.8, while z
		// stays at 5.5.
		Input.keysHeld.Add(KeyCode.W);
		try
		{
			Scene.Frames(10);
		}
		finally
		{
			Input.keysHeld.Remove(KeyCode.W);
		}
		Assert.InRange(zombie.position.x, 5.7f, 5.8f);
		Assert.Equal(5.5f, zombie.position.z, 3);
		// Delete removes the entity from the world, and the editor window closes one frame later.
		InventoryUi.Click(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("btnDeleteEntity"));
		Scene.Frames(1);
		Assert.False(gm.windowManager.IsWindowOpen(editor.ID));
		Assert.Null(gm.World.GetEntity(zombie.entityId));
	}
}
