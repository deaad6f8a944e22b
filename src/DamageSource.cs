/// <summary>
/// What dealt damage.
/// </summary>
public class DamageSource
{
	public EnumDamageSourceType damageType;

	/// <summary>The entity that dealt it, or -1.</summary>
	public int attackerEntityId = -1;

	public DamageSource(EnumDamageSourceType _damageType)
	{
		this.damageType = _damageType;
	}
}
