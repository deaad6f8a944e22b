using System.Collections.Generic;
using System.IO;

/// <summary>
/// Something lasting on a living entity: its timer, its categories and the stat modifiers that it
/// manages. Written with its net id, categories and timer.
/// </summary>
public abstract class Buff
{
	/// <summary>What a buff sends over the network.</summary>
	public class NetBlob
	{
		public int NetId;

		public EnumBuffCategoryFlags Categories;

		public BuffTimer Timer;

		public virtual void Read(BinaryReader _stream, int _version)
		{
			this.NetId = _stream.ReadInt32();
			this.Categories = (EnumBuffCategoryFlags)_stream.ReadInt32();
			this.Timer = BuffTimer.Read(_stream);
		}
	}

	private static int nextNetId;

	public EntityAlive Entity;

	public bool NetDirty;

	public int NetId;

	private BuffTimer timer = BuffTimer.Null;

	private EnumBuffCategoryFlags categories;

	private EnumBuffClassId classId;

	private List<StatModifier> modifiers = new List<StatModifier>();

	public Buff()
	{
	}

	public Buff(EntityAlive _entity, BuffTimer _timer, EnumBuffCategoryFlags _categories, EnumBuffClassId _classId)
	{
		this.Entity = _entity;
		this.timer = (_timer != null) ? _timer : BuffTimer.Null;
		this.categories = _categories;
		this.classId = _classId;
		this.NetId = ++Buff.nextNetId;
		this.NetDirty = true;
	}

	/// <summary>Reads what WriteBlob wrote.</summary>
	public static Buff.NetBlob ReadNetBlob(BinaryReader _stream)
	{
		Buff.NetBlob blob = new MultiBuff.NetBlob();
		blob.Read(_stream, 1);
		return blob;
	}

	/// <summary>The buff that a blob describes, on the entity.</summary>
	public static Buff NewFromNetBlob(EntityAlive _entity, Buff.NetBlob _blob)
	{
		MultiBuff buff = new MultiBuff();
		buff.Entity = _entity;
		buff.ParseBlob(_blob);
		return buff;
	}

	public EnumBuffCategoryFlags CategoryFlags
	{
		get { return this.categories; }
	}

	/// <summary>The damage that a buff of the category deals.</summary>
	public static EnumDamageSourceType CategoryToDamageSource(EnumBuffCategory _category)
	{
		switch (_category)
		{
		case EnumBuffCategory.HealthDown:
			return EnumDamageSourceType.Bleeding;
		case EnumBuffCategory.Sickness:
			return EnumDamageSourceType.Disease;
		default:
			return EnumDamageSourceType.Undef;
		}
	}

	public BuffTimer Timer
	{
		get { return this.timer; }
	}

	public bool Expired
	{
		get { return this.timer.Expired; }
	}

	protected void ReplaceTimer(BuffTimer _timer)
	{
		this.timer = _timer;
		this.NetDirty = true;
	}

	protected StatModifier FindModifier(int _uid)
	{
		return this.modifiers.Find((StatModifier m) => m.UID == _uid);
	}

	protected void AddManagedModifier(StatModifier _modifier)
	{
		this.modifiers.Add(_modifier);
	}

	public virtual void Tick(float _dt, ulong _worldTime)
	{
		this.timer.Tick(_dt, _worldTime);
	}

	public virtual void OnExpiry()
	{
	}

	/// <summary>Takes the buff's modifiers off their stats.</summary>
	public virtual void Unlink()
	{
		foreach (StatModifier modifier in this.modifiers)
		{
			modifier.Remove();
		}
		this.modifiers.Clear();
	}

	public virtual void WriteBlob(BinaryWriter _stream)
	{
		_stream.Write(this.NetId);
		_stream.Write((int)this.categories);
		this.timer.Write(_stream);
	}

	public virtual void ParseBlob(Buff.NetBlob _blob)
	{
		this.NetId = _blob.NetId;
		this.categories = _blob.Categories;
		this.timer = _blob.Timer;
	}

	/// <summary>The categories, the timer, then the file ids of the managed modifiers.</summary>
	public virtual void Write(BinaryWriter _stream)
	{
		_stream.Write((byte)this.classId);
		_stream.Write((int)this.categories);
		this.timer.Write(_stream);
		_stream.Write(this.modifiers.Count);
		foreach (StatModifier modifier in this.modifiers)
		{
			_stream.Write(modifier.FileId);
		}
	}

	/// <summary>Reads what Write wrote after the class id; the modifiers are found by file id in the table.</summary>
	public virtual void Read(BinaryReader _stream, int _version, Dictionary<ushort, StatModifier> _idTable)
	{
		this.categories = (EnumBuffCategoryFlags)_stream.ReadInt32();
		this.timer = BuffTimer.Read(_stream);
		int count = _stream.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			StatModifier modifier;
			if (_idTable.TryGetValue(_stream.ReadUInt16(), out modifier))
			{
				this.modifiers.Add(modifier);
			}
		}
	}

	public abstract string Description { get; }

	public abstract string Name { get; }

	public abstract string Icon { get; }
}
