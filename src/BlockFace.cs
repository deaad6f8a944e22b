/// <summary>
/// Block faces; each value below None is BlockFaceFlag's bit shift.
/// </summary>
public enum BlockFace : byte
{
	Top,
	Bottom,
	North,
	West,
	South,
	East,
	None
}
