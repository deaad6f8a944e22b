using System.Collections.Generic;

/// <summary>
/// A living entity's stat (health, stamina, ...): its value, its maximum and the modifiers that
/// change them.
/// </summary>
public class Stat
{
	public float Value;

	public float BaseMax;

	/// <summary>What the Max modifiers add to BaseMax, summed anew each time they apply.</summary>
	public float MaxModifier;

	private List<StatModifier> modifiers = new List<StatModifier>();

	public Stat(float _value, float _baseMax)
	{
		this.Value = _value;
		this.BaseMax = _baseMax;
	}

	public float Max
	{
		get { return this.BaseMax + this.MaxModifier; }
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
}
