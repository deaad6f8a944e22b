using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The server's director of the world's AI: once a day of game time it sends a wandering horde at a
/// player, and it spawns air drops and hordes when asked. With DebugOutput on it tells what it does.
/// </summary>
public class AIDirector
{
	public static bool DebugOutput;

	/// <summary>Game time between two wandering hordes: a day.</summary>
	public const ulong cWanderingHordeInterval = 24000UL;

	private const int cHordeSize = 3;

	/// <summary>How far from the player a horde comes into the world.</summary>
	private const float cHordeDistance = 30f;

	/// <summary>How far beyond the loaded map an air drop's plane starts and ends.</summary>
	private const float cMapEdge = 48f;

	private const float cPlaneHeight = 60f;

	private const float cPlaneSpeed = 10f;

	public ulong nextWanderingHordeTime;

	private World world;

	public AIDirector(World _world)
	{
		this.world = _world;
		this.nextWanderingHordeTime = _world.gameTime + AIDirector.cWanderingHordeInterval;
	}

	public void Tick()
	{
		if (this.world.gameTime >= this.nextWanderingHordeTime)
		{
			this.SpawnWanderingHorde(true);
		}
	}

	/// <summary>Prints the day and time of the next wandering horde.</summary>
	public void DisplayWanderingHordeTime()
	{
		ulong time = this.nextWanderingHordeTime;
		Log.Out(string.Format("Next wandering horde: day {0}, {1:00}:{2:00}", time / 24000UL + 1UL, time % 24000UL / 1000UL, time % 1000UL * 60UL / 1000UL));
	}

	/// <summary>A plane crosses the map from west to east and drops a crate over the first player, or the middle of the map.</summary>
	public void SpawnAirDrop()
	{
		List<EntityPlayer> players = this.world.GetPlayers();
		Vector3 target = (players.Count > 0) ? players[0].GetPosition() : Vector3.zero;
		EntitySupplyPlane plane = (EntitySupplyPlane)EntityFactory.CreateEntity(EntityClass.FromString("supplyPlane"), new Vector3(-AIDirector.cMapEdge, AIDirector.cPlaneHeight, target.z));
		plane.motion = new Vector3(AIDirector.cPlaneSpeed, 0f, 0f);
		plane.dropX = target.x;
		plane.endX = AIDirector.cMapEdge;
		plane.SetRotation(new Vector3(0f, 90f, 0f));
		this.world.SpawnEntityInWorld(plane, false);
		this.debug("air drop at " + target.x + ", " + target.z);
	}

	/// <summary>A few zombies come into the world away from a player and walk to where he was.</summary>
	public void SpawnWanderingHorde(bool _bScheduled)
	{
		if (_bScheduled)
		{
			this.nextWanderingHordeTime += AIDirector.cWanderingHordeInterval;
		}
		List<EntityPlayer> players = this.world.GetPlayers();
		if (players.Count == 0)
		{
			this.debug("no players, no wandering horde");
			return;
		}
		Vector3 target = players[0].GetPosition();
		for (int i = 0; i < AIDirector.cHordeSize; i++)
		{
			int x = Mathf.FloorToInt(target.x + AIDirector.cHordeDistance);
			int z = Mathf.FloorToInt(target.z) + 2 * i - 2;
			EntityZombie zombie = (EntityZombie)EntityFactory.CreateEntity(EntityClass.FromString("zombie"), new Vector3(x + 0.5f, this.surfaceHeight(x, z), z + 0.5f));
			this.world.SpawnEntityInWorld(zombie, false);
			zombie.SetInvestigatePosition(target);
		}
		this.debug("wandering horde of " + AIDirector.cHordeSize + " heading for " + players[0].EntityName);
	}

	/// <summary>The height above the highest block of the column.</summary>
	private int surfaceHeight(int _x, int _z)
	{
		int y = 255;
		while (y > 0 && this.world.GetBlock(_x, y - 1, _z).type == 0)
		{
			y--;
		}
		return y;
	}

	private void debug(string _text)
	{
		if (AIDirector.DebugOutput)
		{
			Log.Out("AIDirector: " + _text);
		}
	}
}
