using System.Collections.Generic;
using System.IO;

/// <summary>
/// A living entity's stats and the buffs on it. Each frame the entity ticks them: the modifiers
/// change their stats, expired buffs end with their expiry buffs, and what changed is sent (from
/// the server to the players that track the entity, from a client to the server).
/// </summary>
public class EntityStats
{
	/// <summary>The version that Write writes.</summary>
	private const int cVersion = 2;

	public EntityAlive Entity;

	public Stat Health = new Stat(100f, 100f);

	public Stat Stamina = new Stat(100f, 100f);

	public Stat Sickness = new Stat(0f, 100f);

	public Stat Gassiness = new Stat(0f, 100f);

	public List<Buff> Buffs = new List<Buff>();

	/// <summary>The buff categories that do the entity no harm.</summary>
	public EnumBuffCategoryFlags Immunity;

	/// <summary>The four stats, in the order of EntityStatMessage.StatKind.</summary>
	private readonly Stat[] stats;

	public EntityStats()
	{
		this.stats = new Stat[] { this.Health, this.Stamina, this.Sickness, this.Gassiness };
	}

	public void AddImmunity(EnumBuffCategoryFlags _categories)
	{
		this.Immunity |= _categories;
	}

	public void RemoveImmunity(EnumBuffCategoryFlags _categories)
	{
		this.Immunity &= ~_categories;
	}

	public void AddBuff(Buff _buff)
	{
		this.AddBuff(_buff, this.Entity.entityId, false);
	}

	/// <summary>A buff that did not come from the network is sent on.</summary>
	public void AddBuff(Buff _buff, int _instigatorId, bool _bFromNetwork)
	{
		this.Buffs.Add(_buff);
		_buff.NetDirty = false;
		if (!_bFromNetwork)
		{
			this.send(new EntityBuffMessage(this.Entity, _instigatorId, _buff, EntityBuffMessage.BuffCommand.Add));
		}
	}

	public Buff FindBuff(int _netId)
	{
		return this.Buffs.Find((Buff b) => b.NetId == _netId);
	}

	public void RemoveBuff(int _netId, int _instigatorId, bool _bFromNetwork)
	{
		Buff buff = this.FindBuff(_netId);
		if (buff == null)
		{
			return;
		}
		this.Buffs.Remove(buff);
		buff.Unlink();
		if (!_bFromNetwork)
		{
			this.send(new EntityBuffMessage(this.Entity, _instigatorId, buff, EntityBuffMessage.BuffCommand.Remove));
		}
	}

	/// <summary>Removes the buff of that class; it starts its debuff buff.</summary>
	public void Debuff(string _classId)
	{
		MultiBuff buff = MultiBuff.FindExisingBuff(this, _classId);
		if (buff != null)
		{
			this.RemoveBuff(buff.NetId, this.Entity.entityId, false);
			buff.OnDebuffed();
		}
	}

	public void Tick(float _dt, ulong _worldTime)
	{
		foreach (Stat stat in this.stats)
		{
			stat.Tick(_dt, _worldTime, this.Immunity);
		}
		foreach (Buff buff in this.Buffs.ToArray())
		{
			buff.Tick(_dt, _worldTime);
			if (buff.Expired)
			{
				this.RemoveBuff(buff.NetId, this.Entity.entityId, false);
				buff.OnExpiry();
			}
			else if (buff.NetDirty)
			{
				buff.NetDirty = false;
				this.send(new EntityBuffMessage(this.Entity, this.Entity.entityId, buff, EntityBuffMessage.BuffCommand.Update));
			}
		}
		for (int i = 0; i < this.stats.Length; i++)
		{
			if (this.stats[i].Changed)
			{
				this.send(new EntityStatMessage(this.Entity, this.Entity.entityId, (EntityStatMessage.StatKind)i));
				this.stats[i].Changed = false;
			}
		}
	}

	private void send(NetPackage _package)
	{
		if (this.Entity.world == null)
		{
			return;
		}
		if (!this.Entity.world.IsRemote())
		{
			this.Entity.world.entityTracker.BroadcastToEntityTrackers(this.Entity.entityId, -1, _package);
		}
		else if (!this.Entity.isEntityRemote)
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.ServerConnection.SendPackage(_package);
		}
	}

	/// <summary>The stats, the modifiers with the stat that each is on, then the buffs.</summary>
	public void Write(BinaryWriter _stream)
	{
		_stream.Write(EntityStats.cVersion);
		List<KeyValuePair<int, StatModifier>> modifiers = new List<KeyValuePair<int, StatModifier>>();
		for (int i = 0; i < this.stats.Length; i++)
		{
			_stream.Write(this.stats[i].Value);
			_stream.Write(this.stats[i].BaseMax);
			foreach (StatModifier modifier in this.stats[i].Modifiers)
			{
				modifier.FileId = (ushort)(modifiers.Count + 1);
				modifiers.Add(new KeyValuePair<int, StatModifier>(i, modifier));
			}
		}
		_stream.Write((int)this.Immunity);
		_stream.Write(modifiers.Count);
		foreach (KeyValuePair<int, StatModifier> modifier in modifiers)
		{
			_stream.Write((byte)modifier.Key);
			modifier.Value.Write(_stream);
		}
		_stream.Write(this.Buffs.Count);
		foreach (Buff buff in this.Buffs)
		{
			buff.Write(_stream);
		}
	}

	public void Read(BinaryReader _stream)
	{
		int version = _stream.ReadInt32();
		foreach (Stat stat in this.stats)
		{
			stat.Value = _stream.ReadSingle();
			stat.BaseMax = _stream.ReadSingle();
		}
		this.Immunity = (EnumBuffCategoryFlags)_stream.ReadInt32();
		Dictionary<ushort, StatModifier> idTable = new Dictionary<ushort, StatModifier>();
		int count = _stream.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			Stat stat = this.stats[_stream.ReadByte()];
			StatModifier modifier = StatModifier.Read(_stream);
			stat.AddModifier(modifier);
			idTable[modifier.FileId] = modifier;
		}
		this.Buffs.Clear();
		count = _stream.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			_stream.ReadByte();
			MultiBuff buff = new MultiBuff();
			buff.Entity = this.Entity;
			buff.Read(_stream, version, idTable);
			this.Buffs.Add(buff);
		}
	}
}
