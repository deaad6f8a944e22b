using System.Collections.Generic;

/// <summary>
/// A living entity's stats and the buffs on it.
/// </summary>
public class EntityStats
{
	public Stat Health = new Stat(100f, 100f);

	public Stat Stamina = new Stat(100f, 100f);

	public Stat Sickness = new Stat(0f, 100f);

	public Stat Gassiness = new Stat(0f, 100f);

	public List<Buff> Buffs = new List<Buff>();

	/// <summary>The buff categories that do the entity no harm.</summary>
	public EnumBuffCategoryFlags Immunity;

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
		this.Buffs.Add(_buff);
	}

	/// <summary>Removes the buff of that class; it starts its debuff buff.</summary>
	public void Debuff(string _classId)
	{
		MultiBuff buff = MultiBuff.FindExisingBuff(this, _classId);
		if (buff != null)
		{
			this.Buffs.Remove(buff);
			buff.Unlink();
			buff.OnDebuffed();
		}
	}
}
