/// <summary>
/// Holds an atlas's texture placements; the array starts empty rather than null.
/// </summary>
public class TextureAtlas
{
	public UVRectTiling[] uvMapping = new UVRectTiling[0];
}
