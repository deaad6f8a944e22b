/*
 * Runs block update ticks for a world, either from a time-ordered queue or by random sampling.
 * Each Tick on a non-remote world first drains the scheduled ticks that are due, then random-ticks
 * blocks in chunks. When a player is given, it also fires display ticks at random blocks near
 * them. ScheduleBlockTick adds entries to both a sorted list and a hash set, and processing
 * removes them from both. A scheduled tick runs only if the block at its position still has the
 * scheduled id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class BlockTickScheduler
{
	public bool ProcessImmediately;
	/// <summary>
	/// State of a linear congruential generator that TickChunk advances; it is seeded randomly at
	/// construction.
	/// </summary>
	private int randomSeed;
	private World world;
	private bool tickEvenChunks;
	private SortedList scheduledTicks;
	/// <summary>
	/// Mirrors scheduledTicks so duplicate checks are fast; ProcessScheduledTicks throws if the two
	/// counts ever differ.
	/// </summary>
	private HashSet<ScheduledBlockTick> scheduledTicksSet;

	public BlockTickScheduler(World _world)
	{
		scheduledTicks = new SortedList(new TickTimeComparer());
		scheduledTicksSet = new HashSet<ScheduledBlockTick>();
		world = _world;
		randomSeed = new System.Random().Next();
	}

	public void Tick(HashSet<long> _activeChunks, EntityPlayer _thePlayer)
	{
		if (!GameManager.bTickingActive)
		{
			return;
		}
		if (!world.IsRemote())
		{
			ProcessScheduledTicks(false);
		}
		if (!world.IsRemote())
		{
			tickChunks(_activeChunks, tickEvenChunks);
			tickEvenChunks = !tickEvenChunks;
		}
		if (_thePlayer != null)
		{
			Vector3i vector3i = World.worldToBlockPos(_thePlayer.position);
			RandomDisplayTicks(vector3i.x, vector3i.y, vector3i.z);
		}
	}

	public void ScheduleBlockTick(Vector3i _pos, int _blockId, int _ticks)
	{
		// Needs chunks loaded 8 blocks out on every axis, e.g. position (100,50,100) needs 92..108
		// on each axis.
		byte i = 8;
		if (!world.IsChunkAreaLoaded(_pos.x - i, _pos.y - i, _pos.z - i, _pos.x + i, _pos.y + i, _pos.z + i))
		{
			return;
		}
		// Skips the queue and ignores _ticks: the block updates now if it matches _blockId.
		if (ProcessImmediately)
		{
			BlockValue vox = world.GetBlock(_pos);
			if (vox.type == _blockId && vox.type > 0)
			{
				Block.list[vox.type].UpdateTick(world, _pos.x, _pos.y, _pos.z, vox);
			}
			return;
		}
		ScheduledBlockTick item = new ScheduledBlockTick(_pos, _blockId);
		// Ids of zero or less keep the item's default time, and processing never runs UpdateTick
		// for them.
		if (_blockId > 0)
		{
			// E.g. gameTime 1000 and _ticks 20 give a due time of 1020.
			item.SetScheduledTime((ulong)((long)_ticks + (long)world.gameTime));
		}
		// If an equal item is already queued, the new request is dropped and the queued time
		// stands.
		if (!scheduledTicksSet.Contains(item))
		{
			scheduledTicksSet.Add(item);
			scheduledTicks.Add(item, null);
		}
	}

	private bool ProcessScheduledTicks(bool _force)
	{
		int count = scheduledTicks.Count;
		if (count != scheduledTicksSet.Count)
		{
			throw new Exception("Err");
		}
		// At most 1000 entries per call; the rest wait for later ticks.
		if (count > 1000)
		{
			count = 1000;
		}
		for (int i = 0; i < count; i++)
		{
			ScheduledBlockTick scheduledTick = (ScheduledBlockTick)scheduledTicks.GetKey(0);
			// The first entry not yet due ends the loop unless _force is set, and _force is still
			// capped at 1000.
			if (!_force && scheduledTick.scheduledTime > world.gameTime)
			{
				break;
			}
			// Removal happens before UpdateTick, so the update can queue the same item again.
			scheduledTicks.Remove(scheduledTick);
			scheduledTicksSet.Remove(scheduledTick);
			byte range = 8;
			if (world.IsChunkAreaLoaded(scheduledTick.position.x - range, scheduledTick.position.y - range, scheduledTick.position.z - range, scheduledTick.position.x + range, scheduledTick.position.y + range, scheduledTick.position.z + range))
			{
				BlockValue vox = world.GetBlock(scheduledTick.position);
				// A block replaced since scheduling has its tick dropped.
				if (vox.type == scheduledTick.blockId && vox.type > 0)
				{
					Block.list[vox.type].UpdateTick(world, scheduledTick.position.x, scheduledTick.position.y, scheduledTick.position.z, vox);
				}
			}
		}
		// True while entries remain; Tick ignores this result.
		return scheduledTicks.Count != 0;
	}

	private void RandomDisplayTicks(int _x, int _y, int _z)
	{
		int range = GameConstants.randomDisplayTickRange;
		for (int i = 0; i < 1000; i++)
		{
			for (int j = 0; j < world.ChunkClusters.Count; j++)
			{
				if (world.ChunkClusters[j] != null)
				{
					ChunkCluster chunkCluster = world.ChunkClusters[j];
					// Moves the player position into the cluster's local space before sampling.
					Vector3 position = (new Vector3(_x, _y, _z) - chunkCluster.Position) / chunkCluster.GetScale();
					Vector3i blockPos = World.worldToBlockPos(position);
					// Subtracting two draws gives offsets from -(range-1) to range-1 that cluster near
					// zero.
					int x = blockPos.x + world.GetRand().Next(range) - world.GetRand().Next(range);
					int y = blockPos.y + world.GetRand().Next(range) - world.GetRand().Next(range);
					int z = blockPos.z + world.GetRand().Next(range) - world.GetRand().Next(range);
					if (y > 0 && y < 256)
					{
						BlockValue vox = chunkCluster.GetBlock(x, y, z);
						if (vox.type > 0)
						{
							Block.list[vox.type].RandomDisplayTick(world, x, y, z, vox);
						}
					}
				}
			}
		}
	}

	private void tickChunks(HashSet<long> _activeChunkSet, bool _bTickEvenChunks)
	{
		foreach (long item in _activeChunkSet)
		{
			// Each active chunk has about a one-in-four chance of being ticked per call.
			if (UnityEngine.Random.value < 0.25f)
			{
				Chunk chunkSync = world.ChunkCache.GetChunkSync(item);
				TickChunk(chunkSync);
			}
		}
		// Starts at 1, so cluster 0 is only covered by the sampling above, while every chunk of
		// the other clusters ticks each call.
		for (int i = 1; i < world.ChunkClusters.Count; i++)
		{
			if (world.ChunkClusters[i] != null)
			{
				List<Chunk> chunkArrayCopySync = world.ChunkClusters[i].GetChunkArrayCopySync();
				for (int j = 0; j < chunkArrayCopySync.Count; j++)
				{
					TickChunk(chunkArrayCopySync[j]);
				}
			}
		}
	}

	private void TickChunk(Chunk _chunk)
	{
		if (_chunk != null && !_chunk.NeedsLightCalculation)
		{
			Vector3i worldPos = _chunk.GetWorldPos();
			// i is the y layer, and layers whose tick ref count is zero are skipped.
			for (int i = 0; i < 256; i++)
			{
				if (_chunk.GetTickRefCount(i) == 0)
				{
					continue;
				}
				for (int j = 0; j < 3; j++)
				{
					// The int arithmetic wraps on overflow. Bits 0-3 of the draw give x and bits 8-11
					// give z, each 0..15, e.g. 0x0A3 gives x 3, z 0.
					randomSeed = randomSeed * 3 + 1013904223;
					int bits = randomSeed >> 2;
					int x = bits & 0xF;
					int z = (bits >> 8) & 0xF;
					BlockValue vox = _chunk.GetBlock(x, i, z);
					Block block = Block.list[vox.type];
					if (block != null && block.IsRandomlyTick())
					{
						// Chunk-local x and z are converted to world coordinates, and y is used as
						// is.
						block.UpdateTick(world, x + worldPos.x, i, z + worldPos.z, vox);
					}
				}
			}
		}
	}
}
