/*
 * Plain holders that pair a probability value prob with either a decal (texture index and block
 * face) or a block value.
 */
using UnityEngine;

public class PoiMapDecal
{
    public int textureIndex = 0;
    public BlockFace face;
    public float prob;

    public PoiMapDecal(int _texIndex, BlockFace _face, float _prob)
    {
        this.textureIndex = _texIndex;
        this.face = _face;
        this.prob = _prob;
    }
}

public class PoiMapBlock
{
    public BlockValue blockValue;
    public float prob;
    public PoiMapBlock(BlockValue _blockValue, float _prob)
    {
        this.blockValue = _blockValue;
        this.prob = _prob;
    }
}
