/// <summary>
/// The type byte that opens each package and that NetPackage.Create switches on.
/// </summary>
public enum NetPackageType : byte
{
	AudioManagerClientMessage,
	BanNotice,
	Disconnect,
	MultiBuffClassActionExecute,
	EntityStatBuff,
	EntityStatChanged,
	BiomeIntensity
}
