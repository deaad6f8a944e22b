using UnityEngine;

/// <summary>
/// Where a texture lies in an atlas, over how many blocks it tiles, and its material and colour.
/// </summary>
public struct UVRectTiling
{
	public static UVRectTiling Empty = new UVRectTiling();

	public Rect uv;

	public int blockW;

	public int blockH;

	public MaterialBlock material;

	public Color color;
}
