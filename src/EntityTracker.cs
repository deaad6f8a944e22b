/*
 * Records which players track each entity and routes packages to those players. Entities enter
 * through RefreshTrackedEntity, which picks range and interval from a type rule, or through
 * AddEntity and AddTrackedEntity. Each record is stored both in a set for iteration and in a map
 * keyed by entity id; AddTrackedEntity and RemoveEntity always change the two together. A newly
 * tracked or changed player is offered to every other tracked entity, and a removed player is
 * dropped from all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EntityTracker
{
    public const int DefaultUpdateInterval = 3;

    private HashSet<TrackedEntity> trackedEntities;
    private PathPointMap trackedEntityMap;
    private World world;

    /// <summary>
    /// Rules are checked in order and the first assignable type wins, so a subclass rule must
    /// precede any base-class rule covering it. Players get int.MaxValue range, and only the supply
    /// plane has trackMotion set.
    /// </summary>
    private List<TrackingRule> trackingRules = new List<TrackingRule>
    {
        new TrackingRule(typeof(EntityPlayer), int.MaxValue, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntityEnemy), 80, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntityItem), 64, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntityFallingBlock), 64, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntityAnimalStag), 80, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntityAnimalRabbit), 64, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntityCar), 100, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntitySupplyCrate), 1200, DefaultUpdateInterval, false),
        new TrackingRule(typeof(EntitySupplyPlane), 1200, DefaultUpdateInterval, true),
    };

    /// <summary>
    /// Scratch list reused by RefreshPlayerList and cleared at its start.
    /// </summary>
    private List<EntityPlayer> players = new List<EntityPlayer>();

    public EntityTracker(World _world, int _v)
    {
        trackedEntities = new HashSet<TrackedEntity>();
        trackedEntityMap = new PathPointMap();
        world = _world;
    }

    /// <summary>
    /// Works in two passes. First, every record updates its player list and changed player entities
    /// are collected. Then each collected player is offered to every record except its own, by
    /// which point all lists have already been refreshed.
    /// </summary>
    public void RefreshPlayerList()
    {
        players.Clear();
        foreach (TrackedEntity tracked in trackedEntities)
        {
            tracked.UpdatePlayerList(world.playerEntities.dict);
            if (tracked.HasChanged && tracked.trackedEntity is EntityPlayer)
            {
                players.Add((EntityPlayer)tracked.trackedEntity);
            }
        }
        for (int i = 0; i < players.Count; i++)
        {
            EntityPlayer player = players[i];
            foreach (TrackedEntity tracked in trackedEntities)
            {
                if (tracked.trackedEntity != player)
                {
                    tracked.TryAddPlayer(player);
                }
            }
        }
    }

    public void SendToEntityTrackers(int _entityId, int _excludePlayer, NetPackage _package)
    {
        // An untracked id yields null, and the package is then not sent.
        TrackedEntity tracked = (TrackedEntity)trackedEntityMap.Get(_entityId);
        if (tracked != null)
        {
            tracked.SendToTrackingPlayers(_package, _excludePlayer);
        }
    }

    public void BroadcastToEntityTrackers(int _entityId, int _excludePlayer, NetPackage _package)
    {
        TrackedEntity tracked = (TrackedEntity)trackedEntityMap.Get(_entityId);
        if (tracked != null)
        {
            tracked.BroadcastToTrackingPlayers(_package, _excludePlayer);
        }
    }

    public void RefreshTrackedEntity(Entity _e)
    {
        foreach (TrackingRule rule in trackingRules)
        {
            // For example, a type derived from EntityEnemy matches the second rule and gets range
            // 80; a type matching no rule is not added here.
            if (rule.entityType.IsAssignableFrom(_e.GetType()))
            {
                AddTrackedEntity(_e, rule.maxDistance, rule.updateInterval, rule.trackMotion);
                break;
            }
        }
        if (_e is EntityPlayer)
        {
            EntityPlayer player = (EntityPlayer)_e;
            foreach (TrackedEntity tracked in trackedEntities)
            {
                if (tracked.trackedEntity != player)
                {
                    tracked.TryAddPlayer(player);
                }
            }
        }
    }

    public void AddEntity(Entity _e, int _d, int _t)
    {
        AddTrackedEntity(_e, _d, _t, false);
    }

    public void AddTrackedEntity(Entity _e, int _distance, int _t, bool _upd)
    {
        // A duplicate id only logs an error; the existing record keeps its original settings.
        if (trackedEntityMap.ContainsKey(_e.entityId))
        {
            Log.Error("Duplicate entity!");
        }
        else
        {
            TrackedEntity tracked = new TrackedEntity(_e, _distance, _t, _upd);
            trackedEntities.Add(tracked);
            trackedEntityMap.Add(_e.entityId, tracked);
            tracked.AddPlayers(world.playerEntities.dict);
        }
    }

    public void RemoveEntity(Entity _e)
    {
        // The player is detached from every record before its own record is removed and its
        // destroy is sent.
        if (_e is EntityPlayer)
        {
            EntityPlayer player = (EntityPlayer)_e;
            foreach (TrackedEntity tracked in trackedEntities)
            {
                tracked.RemovePlayer(player);
            }
        }
        TrackedEntity removed = (TrackedEntity)trackedEntityMap.Remove(_e.entityId);
        if (removed != null)
        {
            trackedEntities.Remove(removed);
            removed.SendDestroy();
        }
    }

    public void UpdateEntityPosition(Entity _e, Vector3 _pos, Vector3 _rot)
    {
        TrackedEntity tracked = (TrackedEntity)trackedEntityMap.Get(_e.entityId);
        if (tracked != null)
        {
            // Only the encoded forms are stored; an untracked entity is ignored.
            tracked.encodedPosition = TrackedEntity.EncodeVector(_pos);
            tracked.encodedRotation = TrackedEntity.EncodeVector(_rot);
        }
    }

    private struct TrackingRule
    {
        public Type entityType;
        public int maxDistance;
        public int updateInterval;
        public bool trackMotion;

        public TrackingRule(Type _eType, int _distance, int _update, bool _motion)
        {
            entityType = _eType;
            maxDistance = _distance;
            updateInterval = _update;
            trackMotion = _motion;
        }
    }
}
