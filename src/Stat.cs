using System.Collections.Generic;

/// <summary>
/// A living entity's stat (health, stamina, ...): its value, its maximum and the modifiers that
/// change them. Changed: the value or the maximum changed since the stat was last sent.
/// </summary>
public class Stat
{
	public bool Changed;

	/// <summary>What the Max modifiers add to BaseMax, summed anew each time they apply.</summary>
	public float MaxModifier;

	private float value;

	private float baseMax;

	private List<StatModifier> modifiers = new List<StatModifier>();

	public Stat(float _value, float _baseMax)
	{
		this.value = _value;
		this.baseMax = _baseMax;
	}

	public float Value
	{
		get { return this.value; }
		set
		{
			this.Changed |= value != this.value;
			this.value = value;
		}
	}

	public float BaseMax
	{
		get { return this.baseMax; }
		set
		{
			this.Changed |= value != this.baseMax;
			this.baseMax = value;
		}
	}

	public float Max
	{
		get { return this.BaseMax + this.MaxModifier; }
	}

	public List<StatModifier> Modifiers
	{
		get { return this.modifiers; }
	}

	public void AddModifier(StatModifier _modifier)
	{
		_modifier.Stat = this;
		this.modifiers.Add(_modifier);
	}

	public void RemoveModifier(StatModifier _modifier)
	{
		this.modifiers.Remove(_modifier);
	}

	/// <summary>
	/// Applies the modifiers (none of a category that the entity is immune to changes it), takes the
	/// expired ones off and keeps the value within 0 and the maximum.
	/// </summary>
	public void Tick(float _dt, ulong _worldTime, EnumBuffCategoryFlags _immunity)
	{
		float max = this.Max;
		this.MaxModifier = 0f;
		foreach (StatModifier modifier in this.modifiers.ToArray())
		{
			modifier.Apply(_dt, _worldTime, (modifier.Categories & _immunity) != EnumBuffCategoryFlags.None);
			if (modifier.Expired)
			{
				modifier.Remove();
			}
		}
		this.Changed |= max != this.Max;
		this.Value = System.Math.Max(0f, System.Math.Min(this.Value, this.Max));
	}
}
