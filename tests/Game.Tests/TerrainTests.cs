/*
 * Checks terrain generation, the noise behind it, the sky over the day cycle, the biome colour
 * spectrums, and the biome updates sent to a client. heights scans columns on the line z = 5 from
 * y 60 down. It stops at the first block whose type is not 0, or at y 0. The terrain tests start
 * with generated terrain; the others use the levelled ground.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	/// <summary>The height of each column's top block along a line through the map.</summary>
	private static List<int> heights(World _world)
	{
		List<int> heights = new List<int>();
		// Steps of 4 from -32 up to 28 give 16 samples.
		for (int x = -32; x < 32; x += 4)
		{
			int y = 60;
			while (y > 0 && _world.GetBlock(x, y, 5).type == 0)
			{
				y--;
			}
			heights.Add(y);
		}
		return heights;
	}

	[Fact]
	public void TheTerrainIsHillsAndFlatsAndTheSameSeedGivesTheSameWorld()
	{
		GameManager gm = Scene.Start(true, true);
		List<int> first = TerrainTests.heights(gm.World);
		// More than three distinct heights show the land is not flat. The top block is fertile
		// dirt, with stone beneath it.
		Assert.True(new HashSet<int>(first).Count > 3);
		Assert.Equal("fertileDirt", Scene.BlockAt(gm.World, -32, first[0], 5));
		Assert.Equal("stone", Scene.BlockAt(gm.World, -32, first[0] - 1, 5));
		// A second generated start, this time as a client, must give the same 16 heights, so
		// generation repeats exactly across starts and modes.
		Assert.Equal(first, TerrainTests.heights(Scene.Start(false, true).World));
	}

	[Fact]
	public void TheNoiseIsSmoothAndStaysInItsRange()
	{
		TGMHillsAndFlat terrain = new TGMHillsAndFlat();
		TS_PerlinNoise perlin = new TS_PerlinNoise(1);
		float a = terrain.GetValue(0.3f, 0.7f, 1f);
		// A step of 0.0001 in x moves the value by at most 0.01, which is the smoothness check.
		Assert.InRange(terrain.GetValue(0.3001f, 0.7f, 1f) - a, -0.01f, 0.01f);
		Assert.InRange(a, 0f, 20f);
		float p = perlin.noise(0.3f, 0.7f, 0.1f);
		Assert.InRange(perlin.noise(0.3001f, 0.7f, 0.1f) - p, -0.01f, 0.01f);
		HashSet<float> distant = new HashSet<float>();
		for (int i = 0; i < 10; i++)
		{
			// Values are rounded to three decimals. At least six distinct values among ten points
			// spaced 0.37 apart show that the noise varies over distance.
			distant.Add((float)System.Math.Round(terrain.GetValue(i * 0.37f, 0.5f, 1f), 3));
			Assert.InRange(perlin.noise(i * 1.37f, 0.5f, 0.25f), -1f, 1f);
		}
		Assert.True(distant.Count > 5);
	}

	[Fact]
	public void TheSkyFollowsTheTimeOfDayAndTheMoonTheDays()
	{
		GameManager gm = Scene.Start(false);
		GameObject environment = new GameObject("WorldEnvironment");
		foreach (string path in new[] { "LocalPlayerOrbit/SunAndMoon/Moon", "LocalPlayerOrbit/SunAndMoon/Sun", "LocalPlayerOrbit/Clouds", "LocalPlayerOrbit/Horizon", "Lights/Sun", "Lights/Moon" })
		{
			Transform parent = environment.transform;
			foreach (string name in path.Split('/'))
			{
				// Find returns null for a missing child, so ?? creates it. A shared prefix such as
				// LocalPlayerOrbit/SunAndMoon is reused, not built twice.
				Transform child = parent.Find(name) ?? new GameObject(name).transform;
				child.parent = parent;
				parent = child;
			}
		}
		new GameObject("Camera").AddComponent<Camera>();
		gm.World.gameTime = 6000;
		Scene.Frames(2);
		Transform sunAndMoon = environment.transform.Find("LocalPlayerOrbit/SunAndMoon");
		// The angle at gameTime 6000 is kept as noon: the sun light is on, the moon light off, and
		// fog and horizon are white.
		float noon = sunAndMoon.eulerAngles.z;
		Assert.True(environment.transform.Find("Lights/Sun").gameObject.activeSelf);
		Assert.False(environment.transform.Find("Lights/Moon").gameObject.activeSelf);
		Assert.Equal(Color.white, RenderSettings.fogColor);
		Assert.Equal(Color.white, (Color)environment.transform.Find("LocalPlayerOrbit/Horizon").renderer.material.values["_ColorTop"]);
		// Three days of 24000 plus 18000 give night. The sun and moon turn away from noon, the
		// moon light takes over, the moon phase reads 3 and daylight is 0.
		gm.World.gameTime = 24000 * 3 + 18000;
		Scene.Frames(2);
		Assert.NotEqual(noon, sunAndMoon.eulerAngles.z, 0);
		Assert.False(environment.transform.Find("Lights/Sun").gameObject.activeSelf);
		Assert.True(environment.transform.Find("Lights/Moon").gameObject.activeSelf);
		Assert.Equal(3, gm.World.m_iMoonPhase);
		Assert.Equal(0f, gm.worldEnvironment.GetDaylight(0f));
	}

	[Fact]
	public void SpectrumsTakeEveryBiomeIdAndAPlaceWithoutBiomeStillHasColours()
	{
		GameManager gm = Scene.Start(false);
		// A biome with id 255 is added to check that the spectrums accept it. A place without
		// biome still yields white fog and sky.
		gm.World.Biomes.Add(new Biome(255, "last", null));
		WorldColorSpectrums spectrums = new WorldColorSpectrums(gm.World, null);
		spectrums.Update(gm.World.GetLocalPlayer());
		Assert.Equal(Color.white, spectrums.GetFogColor(0.5f));
		Assert.Equal(Color.white, spectrums.GetSkyColor(0.5f));
	}

	[Fact]
	public void AClientGetsTheBiomeIntensityWhereItsPlayerStandsWhenItChanges()
	{
		GameManager gm = Scene.Start(true, true);
		Peer alice = new Peer("Alice", "111111");
		Scene.Frames(2);
		// The first frames send one biome intensity package, and five more frames standing still
		// send none.
		Assert.Single(alice.packages.FindAll((NetPackageType t) => t == NetPackageType.BiomeIntensity));
		Scene.Frames(5);
		Assert.Single(alice.packages.FindAll((NetPackageType t) => t == NetPackageType.BiomeIntensity));
		// Moving the world's first player far away makes the server send a second package.
		gm.World.GetPlayers()[0].position = new Vector3(-30f, 20f, 25f);
		Scene.Frames(2);
		Assert.Equal(2, alice.packages.FindAll((NetPackageType t) => t == NetPackageType.BiomeIntensity).Count);
	}
}
