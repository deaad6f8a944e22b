/*
 * Carries one buff change for a living entity over the network. The sender builds it from a live
 * Buff. Write then sends either the buff's net id (Remove) or the buff's blob (Add and Update),
 * Read restores the same fields, and Process applies them to the receiving world's entity. When
 * processed on the server side (world not remote), an Update is relayed to the entity's trackers,
 * leaving out the instigator.
 */
using System.IO;

public class EntityBuffMessage : NetPackage
{
    private int entityId;
    private int buffNetId;
    private int instigatorId;
    private Buff buff;
    /// <summary>
    /// Set only by Read, and only for Add and Update; Process finds and applies buffs through it.
    /// </summary>
    private Buff.NetBlob netBlob;
    private BuffCommand command;

    public EntityBuffMessage()
    {
    }

    /// <summary>
    /// Keeps the live buff so Write can serialize its blob, and its NetId for Remove messages.
    /// </summary>
    public EntityBuffMessage(EntityAlive entity, int instigatorId, Buff buff, BuffCommand cmd)
    {
        entityId = entity.entityId;
        buffNetId = buff.NetId;
        this.instigatorId = instigatorId;
        this.buff = buff;
        command = cmd;
    }

    public override NetPackageType GetMessageType()
    {
        return NetPackageType.EntityStatBuff;
    }

    public override void Read(BinaryReader _reader)
    {
        entityId = _reader.ReadInt32();
        instigatorId = _reader.ReadInt32();
        command = (BuffCommand)_reader.ReadByte();
        // Must branch exactly as Write does, since the payload after the command byte is either a
        // 4-byte net id or a buff blob.
        if (command == BuffCommand.Remove)
        {
            buffNetId = _reader.ReadInt32();
        }
        else
        {
            netBlob = Buff.ReadNetBlob(_reader);
        }
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(entityId);
        _writer.Write(instigatorId);
        _writer.Write((byte)command);
        if (command == BuffCommand.Remove)
        {
            _writer.Write(buffNetId);
        }
        else
        {
            buff.WriteBlob(_writer);
        }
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
            Buff target = null;
            switch (command)
            {
                case BuffCommand.Add:
                case BuffCommand.Update:
                    // Add and Update share this lookup by the blob's net id, so an Add for a buff
                    // that already exists updates it in place.
                    target = entity.Stats.FindBuff(netBlob.NetId);
                    if (target == null)
                    {
                        if (command != BuffCommand.Update)
                        {
                            target = Buff.NewFromNetBlob(entity, netBlob);
                            entity.Stats.AddBuff(target, instigatorId, _world.IsRemote());
                        }
                        else
                        {
                            // An Update for a buff this side does not have is dropped, and
                            // returning here also skips the relay below.
                            return;
                        }
                    }
                    else
                    {
                        target.ParseBlob(netBlob);
                    }
                    break;
                case BuffCommand.Remove:
                    entity.Stats.RemoveBuff(buffNetId, instigatorId, _world.IsRemote());
                    break;
            }
            // Only Updates are relayed, and only by the server; the relay carries the local buff,
            // so its Write sends the blob as applied here.
            if (!_world.IsRemote() && command == BuffCommand.Update)
            {
                EntityBuffMessage relay = new EntityBuffMessage();
                relay.entityId = entity.entityId;
                relay.instigatorId = instigatorId;
                relay.buff = target;
                relay.buffNetId = buffNetId;
                relay.command = command;
                _world.entityTracker.BroadcastToEntityTrackers(entityId, instigatorId, relay);
            }
        }
    }

    public override int GetPriority()
    {
        return 0;
    }

    public enum BuffCommand
    {
        Add = 0,
        Remove = 1,
        Update = 2,
    }
}
