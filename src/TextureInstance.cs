/// <summary>
/// The texture ids of one texture instance of a block: one for all sides, or one per side.
/// </summary>
public class TextureInstance
{
	private int[] sideTextureIds = new int[] { -1, -1, -1, -1, -1, -1 };

	public void SetTextureId(int _textureId)
	{
		for (int i = 0; i < this.sideTextureIds.Length; i++)
		{
			this.sideTextureIds[i] = _textureId;
		}
	}

	public void SetTextureId(BlockFace _side, int _textureId)
	{
		this.sideTextureIds[(int)_side] = _textureId;
	}

	public int GetTextureId(BlockValue _blockValue, BlockFace _side)
	{
		return (_side < BlockFace.None) ? this.sideTextureIds[(int)_side] : -1;
	}
}
