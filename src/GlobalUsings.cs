global using ClientEntity = Entity;
global using GameWorld = WorldBase;
global using BlockMaterial = MaterialBlock;
global using GameConstants = Constants;
global using PerlinNoise = TS_PerlinNoise;
global using BlockMesh = VoxelMesh;
global using GameUtils = CommonUtils;
global using WorldConstants = Constants;
