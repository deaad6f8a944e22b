/*
 * Gives the particle position inside the cell for each block rotation.
 */
using UnityEngine;

public class BlockParticleOffset : BlockParticles
{
	public BlockParticleOffset()
	{
	}

	protected override Vector3 getParticleOffset(BlockValue _blockValue)
	{
		// Rotations 0 to 3 sit 0.1 in from one face at height 0.7, rotation 4 sits at the centre,
		// and any other rotation gives the corner.
		switch (_blockValue.rotation)
		{
		case 0:
			return new Vector3(0.5f, 0.7f, 0.1f);
		case 1:
			return new Vector3(0.1f, 0.7f, 0.5f);
		case 2:
			return new Vector3(0.5f, 0.7f, 0.9f);
		case 3:
			return new Vector3(0.9f, 0.7f, 0.5f);
		case 4:
			return new Vector3(0.5f, 0.5f, 0.5f);
		default:
			return Vector3.zero;
		}
	}
}
