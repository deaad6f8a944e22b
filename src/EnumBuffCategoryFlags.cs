/*
 * Each value is one bit at its EnumBuffCategory index, combined in EntityStats.Immunity.
 */
using System;

[Flags]
public enum EnumBuffCategoryFlags
{
	None = 0,
	HealthUp = 1,
	HealthDown = 2,
	StaminaUp = 4,
	StaminaDown = 8,
	ArmorUp = 16,
	ArmorDown = 32,
	Sickness = 64,
	Disease = 128
}
