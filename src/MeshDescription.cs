/// <summary>
/// The meshes that blocks are drawn with, by a shape's MeshIndex, each with its texture atlas.
/// </summary>
public class MeshDescription
{
	public static MeshDescription[] meshes = new MeshDescription[]
	{
		new MeshDescription()
	};

	public TextureAtlas textureAtlas = new TextureAtlas();
}
