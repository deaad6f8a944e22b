using System;

/// <summary>One bit per face: 1 &lt;&lt; BlockFace.</summary>
[Flags]
public enum BlockFaceFlag
{
	None = 0,
	Top = 1,
	Bottom = 2,
	North = 4,
	West = 8,
	South = 16,
	East = 32,
	All = 63
}
