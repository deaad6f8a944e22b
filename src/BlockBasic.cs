/*
 * A concrete block type with no behaviour beyond the base Block.
 */
using UnityEngine;


public class BlockBasic : Block
{
	public BlockBasic()
	{
	}
}
