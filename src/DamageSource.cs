/// <summary>
/// What dealt damage.
/// </summary>
public class DamageSource
{
	public EnumDamageSourceType damageType;

	public DamageSource(EnumDamageSourceType _damageType)
	{
		this.damageType = _damageType;
	}
}
