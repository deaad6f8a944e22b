using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entity that the server tracks for the players within its distance: they get its packages.
/// </summary>
public class TrackedEntity
{
	public Entity trackedEntity;

	public int maxDistance;

	public int updateInterval;

	public bool trackMotion;

	public Vector3i encodedPosition;

	public Vector3i encodedRotation;

	public bool HasChanged;

	private HashSet<EntityPlayer> trackingPlayers = new HashSet<EntityPlayer>();

	public TrackedEntity(Entity _entity, int _distance, int _updateInterval, bool _trackMotion)
	{
		this.trackedEntity = _entity;
		this.maxDistance = _distance;
		this.updateInterval = _updateInterval;
		this.trackMotion = _trackMotion;
		this.encodedPosition = TrackedEntity.EncodeVector(_entity.GetPosition());
	}

	/// <summary>A position or rotation in 1/32 units.</summary>
	public static Vector3i EncodeVector(Vector3 _v)
	{
		return new Vector3i(Mathf.FloorToInt(_v.x * 32f), Mathf.FloorToInt(_v.y * 32f), Mathf.FloorToInt(_v.z * 32f));
	}

	/// <summary>Starts tracking for a player within the distance.</summary>
	public void TryAddPlayer(EntityPlayer _player)
	{
		if (_player != this.trackedEntity && Vector3.Distance(_player.GetPosition(), this.trackedEntity.GetPosition()) <= (float)this.maxDistance)
		{
			this.trackingPlayers.Add(_player);
		}
	}

	public void AddPlayers(Dictionary<int, EntityPlayer> _players)
	{
		foreach (EntityPlayer player in _players.Values)
		{
			this.TryAddPlayer(player);
		}
	}

	public void RemovePlayer(EntityPlayer _player)
	{
		this.trackingPlayers.Remove(_player);
	}

	/// <summary>Drops the players out of reach and notes whether the entity moved.</summary>
	public void UpdatePlayerList(Dictionary<int, EntityPlayer> _players)
	{
		this.trackingPlayers.RemoveWhere((EntityPlayer p) => !_players.ContainsKey(p.entityId) || Vector3.Distance(p.GetPosition(), this.trackedEntity.GetPosition()) > (float)this.maxDistance);
		Vector3i pos = TrackedEntity.EncodeVector(this.trackedEntity.GetPosition());
		this.HasChanged = pos != this.encodedPosition;
		this.encodedPosition = pos;
	}

	public void SendToTrackingPlayers(NetPackage _package, int _excludePlayer)
	{
		foreach (EntityPlayer player in this.trackingPlayers)
		{
			if (player.entityId != _excludePlayer)
			{
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(player.entityId, 1, _package);
			}
		}
	}

	/// <summary>Sends to the tracking players and, if it is a player, to the entity itself.</summary>
	public void BroadcastToTrackingPlayers(NetPackage _package, int _excludePlayer)
	{
		this.SendToTrackingPlayers(_package, _excludePlayer);
		if (this.trackedEntity is EntityPlayer && this.trackedEntity.entityId != _excludePlayer)
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(this.trackedEntity.entityId, 1, _package);
		}
	}

	/// <summary>The tracking players stop seeing the entity.</summary>
	public void SendDestroy()
	{
		this.trackingPlayers.Clear();
	}
}
