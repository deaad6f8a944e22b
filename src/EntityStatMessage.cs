/*
 * Synchronizes one stat of a living entity. The constructor snapshots that stat's value, base
 * maximum and max modifier. Write sends these after the entity id, the instigator and a one-byte
 * stat kind, and Process copies them onto the matching stat of the receiving entity. On the
 * server, the message is rebuilt from the entity and broadcast to its trackers, leaving out the
 * instigator.
 */
using System.IO;

public class EntityStatMessage : NetPackage
{
    private int entityId;
    private int instigatorId;
    private StatKind statKind;
    private float value;
    private float baseMax;
    private float maxModifier;

    public EntityStatMessage()
    {
    }

    public EntityStatMessage(EntityAlive entity, int instigatorId, StatKind Estat)
    {
        entityId = entity.entityId;
        this.instigatorId = instigatorId;
        statKind = Estat;
        Stat stat = GetStat(entity, Estat);
        value = stat.Value;
        baseMax = stat.BaseMax;
        maxModifier = stat.MaxModifier;
    }

    /// <summary>
    /// Health, Stamina and Sickness map directly; every other kind value, including values outside
    /// the enum, resolves to Gassiness.
    /// </summary>
    private static Stat GetStat(EntityAlive entity, StatKind kind)
    {
        switch (kind)
        {
            case StatKind.Health:
                return entity.Stats.Health;
            case StatKind.Stamina:
                return entity.Stats.Stamina;
            case StatKind.Sickness:
                return entity.Stats.Sickness;
            default:
                return entity.Stats.Gassiness;
        }
    }

    public override NetPackageType GetMessageType()
    {
        return NetPackageType.EntityStatChanged;
    }

    public override void Read(BinaryReader _reader)
    {
        entityId = _reader.ReadInt32();
        instigatorId = _reader.ReadInt32();
        statKind = (StatKind)_reader.ReadByte();
        value = _reader.ReadSingle();
        baseMax = _reader.ReadSingle();
        maxModifier = _reader.ReadSingle();
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(entityId);
        _writer.Write(instigatorId);
        _writer.Write((byte)statKind);
        _writer.Write(value);
        _writer.Write(baseMax);
        _writer.Write(maxModifier);
    }

    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        EntityAlive entity = _world.GetEntity(entityId) as EntityAlive;
        if (entity != null)
        {
            // Both maximum fields are assigned before Value, and Changed is cleared only after all
            // three.
            Stat stat = GetStat(entity, statKind);
            stat.BaseMax = baseMax;
            stat.MaxModifier = maxModifier;
            stat.Value = value;
            stat.Changed = false;
            if (!_world.IsRemote())
            {
                // Built from the entity rather than from the received fields, so it carries the
                // stat as it stands after the assignments above.
                _world.entityTracker.BroadcastToEntityTrackers(entity.entityId, instigatorId, new EntityStatMessage(entity, instigatorId, statKind));
            }
        }
    }

    public override int GetPriority()
    {
        // Returns 21, where EntityBuffMessage returns 0.
        return 21;
    }

    public enum StatKind
    {
        Health = 0,
        Stamina = 1,
        Sickness = 2,
        Gassiness = 3,
    }
}
