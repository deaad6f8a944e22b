/*
 * Network package asking for a multi-buff class to be applied to an entity with a chance and
 * debuff flag. Write emits instigator, entity, chance, buff id and debuff in the order Read
 * consumes them. Process runs the buff on a client only for locally owned entities; a server
 * forwards remotely owned entities to their owner and runs all others itself.
 */
using System.IO;

public class MultiBuffClassActionMessage : NetPackage
{
	private int instigatorId;

	private int entityId;

	private string buffClassId;

	private bool debuff;

	private float chance;

	/// <summary>
	/// Leaves every field at its default until Read fills it.
	/// </summary>
	public MultiBuffClassActionMessage()
	{
	}

	public MultiBuffClassActionMessage(int instigatorId, EntityAlive target, string buffClassId, float chance, bool debuff) : this(instigatorId, target.entityId, buffClassId, chance, debuff)
	{
	}

	public MultiBuffClassActionMessage(int instigatorId, int entityId, string buffClassId, float chance, bool debuff)
	{
		this.instigatorId = instigatorId;
		this.entityId = entityId;
		this.buffClassId = buffClassId;
		this.debuff = debuff;
		this.chance = chance;
	}

	public override NetPackageType GetMessageType()
	{
		return NetPackageType.MultiBuffClassActionExecute;
	}

	/// <summary>
	/// The five fields must stay in the same order as in Write after its base call.
	/// </summary>
	public override void Read(BinaryReader _reader)
	{
		this.instigatorId = _reader.ReadInt32();
		this.entityId = _reader.ReadInt32();
		this.chance = _reader.ReadSingle();
		this.buffClassId = _reader.ReadString();
		this.debuff = _reader.ReadBoolean();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.instigatorId);
		_writer.Write(this.entityId);
		_writer.Write(this.chance);
		_writer.Write(this.buffClassId);
		_writer.Write(this.debuff);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}

		EntityAlive entityAlive = _world.GetEntity(this.entityId) as EntityAlive;

		if (entityAlive != null)
		{
			if (_world.IsRemote())
			{
				if (!entityAlive.isEntityRemote)
				{
					this.ExecuteOnTarget(entityAlive);
				}
			}
			else if (entityAlive.isEntityRemote)
			{
				this.SendToEntityOwner(_world);
			}
			else
			{
				this.ExecuteOnTarget(entityAlive);
			}
		}
	}

	private void ExecuteOnTarget(EntityAlive target)
	{
		// An unknown buff class id is ignored.
		MultiBuffClass multiBuffClass = MultiBuffClass.FindClass(this.buffClassId);

		if (multiBuffClass != null)
		{
			MultiBuffClassAction.Execute(this.instigatorId, multiBuffClass, target, this.chance, this.debuff);
		}
	}

	private void SendToEntityOwner(World world)
	{
		// Sends a fresh copy of this package with the same field values.
		world.gameNetwork.SendPackageToEntity(this.entityId, this.instigatorId, new MultiBuffClassActionMessage(this.instigatorId, this.entityId, this.buffClassId, this.chance, this.debuff));
	}

	public override int GetPriority()
	{
		return 0;
	}
}
