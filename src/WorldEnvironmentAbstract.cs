/*
 * Abstract Unity component contract for world environments: setup from world data and a biome
 * provider, collider and border setup, time-change handling, and light and daylight queries.
 */
using UnityEngine;

public abstract class WorldEnvironmentAbstract : MonoBehaviour
{
	public abstract void Init(WorldCreationData _wcd, World _world, IBiomeProvider _biomeProvider);

	public abstract void SetColliders(float _worldX, float _worldZ, float _worldXDim, float _worldZDim, float _waterSize, float _bDistance);

	public abstract void CreateLevelBorderBox(World _world);

	public abstract void WorldTimeChanged();

	public abstract Color GetSunMoonLightColor();

	public abstract float GetDaylight(float _t);
}
