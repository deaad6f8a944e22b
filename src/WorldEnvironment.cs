/*
 * Runs the visible sky for the local player: sun and moon, lights, fog, clouds, horizon, a level
 * border box and water strips around the world, all driven by the world's game time. Init finds
 * child transforms, builds the WorldColorSpectrums and creates ground and sky planes. Unity's
 * per-frame Update waits for the chunk manager, a main camera and a local player, then moves the
 * player orbit and refreshes fog, sun shafts, sun and moon, and cloud textures. WorldTimeChanged
 * recolours the sky, horizon, clouds, border, sun plane and water planes. Time of day is gameTime
 * mod 24000, which GetDayPhase turns into a celestial angle and GetDaylight into a brightness
 * clamped to 0..1.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class WorldEnvironment : WorldEnvironmentAbstract
{
    private const float SIZE_SCALE = 1f;

    protected World m_World;
    protected WorldColorSpectrums m_ColorSpectrums;
    protected SunShafts m_ImageEffectSunShaft;

    // Transform
    protected Transform m_GroundPlane;
    protected Transform m_SkyPlane;
    protected Transform m_CloudPlane;
    protected Transform m_Horizon;
    protected Transform m_LocalPlayerOrbit;
    protected Transform m_SunAndMoonPlane;
    protected Transform m_LightSun;
    protected Transform m_LightMoon;
    protected Transform m_SunAndMoonLight;
    protected Transform m_PlaneMoon;
    protected Transform m_PlaneSun;
    protected Transform m_LevelBorderBox;
    /// <summary>
    /// Filled by createShoreline, and recoloured together in WorldTimeChanged.
    /// </summary>
    protected List<Transform> m_WaterPlanes = new List<Transform>();
    protected GameManager gameManager;
    protected GameObject goWorldPlane;
    protected GameObject goSkyPlane;
    /// <summary>
    /// daylight is cached for the gameTime held in lastWorldTimeDaylightCalculated.
    /// </summary>
    protected float daylight = 0f;
    protected ulong lastWorldTimeDaylightCalculated = 0;
    /// <summary>
    /// While true, Update forces the main camera's clear flags to Skybox.
    /// </summary>
    protected bool bSkyboxActive = false;
    protected Camera mainCamera;
    protected CountdownTimer lodCountDownTimer = new CountdownTimer(0.8f);

    /// <summary>
    /// m_LocalPlayerOrbit must be found before createTransforms and createAtmosphere, which search
    /// under it. The colour spectrums must exist before any update reads them.
    /// </summary>
    public override void Init(WorldCreationData _wcd, World _world, IBiomeProvider _biomeProvider)
    {
        m_World = _world;
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        m_LocalPlayerOrbit = transform.Find("LocalPlayerOrbit");

        createTransforms();
        m_ColorSpectrums = new WorldColorSpectrums(m_World, _biomeProvider);
        createAtmosphere();
    }

    protected virtual void createTransforms()
    {
        // Apart from BorderCube, these children are used without a null check, so the prefab
        // hierarchy must contain them. A missing BorderCube leaves m_LevelBorderBox null, and
        // every user of it checks for that.
        m_SunAndMoonPlane = m_LocalPlayerOrbit.Find("SunAndMoon");
        m_PlaneMoon = m_SunAndMoonPlane.Find("Moon").transform;
        m_PlaneSun = m_SunAndMoonPlane.Find("Sun").transform;
        m_SunAndMoonLight = transform.Find("Lights");
        m_LightSun = m_SunAndMoonLight.Find("Sun").transform;
        m_LightMoon = m_SunAndMoonLight.Find("Moon").transform;

        m_LevelBorderBox = transform.Find("BorderCube") != null ? transform.Find("BorderCube").transform : null;

        m_PlaneSun.gameObject.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Environment/sun", typeof(Texture2D)));
        m_PlaneMoon.gameObject.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Environment/moon_full", typeof(Texture2D)));
    }

    protected virtual void createAtmosphere()
    {
        m_CloudPlane = m_LocalPlayerOrbit.Find("Clouds").transform;
        m_Horizon = m_LocalPlayerOrbit.Find("Horizon").transform;

        // goWorldPlane is kept after this call because createShoreline instantiates it again.
        // SetColliders therefore needs Init to have run first.
        goWorldPlane = Resources.Load("Prefabs/prefabWorldPlane") as GameObject;
        goSkyPlane = Resources.Load("Prefabs/prefabSkyPlane") as GameObject;

        m_GroundPlane = Instantiate(goWorldPlane.transform, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        m_GroundPlane.parent = m_LocalPlayerOrbit;
        m_GroundPlane.position = Vector3.zero;
        m_GroundPlane.name = "PlaneGround";
        m_GroundPlane.localScale = new Vector3(GameConstants.WorldPlaneSize, 1f, GameConstants.WorldPlaneSize);

        m_SkyPlane = Instantiate(goSkyPlane.transform, new Vector3(0, 330, 0), Quaternion.identity) as Transform;
        m_SkyPlane.parent = m_LocalPlayerOrbit;
        // Setting position after parenting places the sky plane at world height 220, whatever the
        // y used when it was instantiated. Update later keeps this height and moves only x and z.
        m_SkyPlane.position = new Vector3(0, 220, 0);
        m_SkyPlane.name = "PlaneSky";
        m_SkyPlane.localScale = new Vector3(GameConstants.WorldPlaneSize, 1f, GameConstants.WorldPlaneSize);
        // The 180 degree turn about X flips the sky plane to face downward.
        m_SkyPlane.eulerAngles = new Vector3(180, 0, 0);
    }

    protected virtual void updateColorSpectrums()
    {
        m_ColorSpectrums.Update(m_World.GetLocalPlayer());
    }

    protected virtual void updateFog()
    {
        // Fog
        Color color = calcSkyBlockColor(1.0f, true);
        RenderSettings.fogColor = color;
        mainCamera.backgroundColor = color;

        float gameTimePct = (float)(m_World.gameTime % 24000) / 24000.0f;
        // The fog spectrum's alpha drives fog thickness. For example, t = 0.5 gives density
        // 0.00255, start 25 and end 125.
        float t = m_ColorSpectrums.GetFogColor(gameTimePct).a;

        RenderSettings.fogDensity = Mathf.Lerp(.0001f, 0.005f, t);
        RenderSettings.fogStartDistance = Mathf.Lerp(50f, 0, t);
        RenderSettings.fogEndDistance = Mathf.Lerp(200, 50, t);
    }

    protected virtual void updateClouds()
    {
        {
            if (m_CloudPlane != null)
            {
                // Two cloud textures are set, and the fade intensity sets how far the second one
                // shows over the first.
                m_CloudPlane.renderer.material.SetTexture("_MainTex", m_ColorSpectrums.GetClouds(0));
                m_CloudPlane.renderer.material.SetTexture("_FadeTex", m_ColorSpectrums.GetClouds(1));
                m_CloudPlane.renderer.material.SetFloat("_FadeTexIntensity", m_ColorSpectrums.GetCloudsFadeIntensity());
            }
        }
    }

    protected virtual void onCameraCreated()
    {

    }

    protected virtual void Update()
    {
        if (gameManager.m_ChunkManager == null)
            return;

        if (mainCamera == null && Camera.main != null)
        {
            mainCamera = Camera.main;

            // onCameraCreated runs once, when the camera is first captured.
            onCameraCreated();
        }

        if (mainCamera == null)
            return;

        EntityPlayer player = m_World.GetLocalPlayer();

        if (player == null)
            return;

        if (bSkyboxActive && mainCamera != null && mainCamera.clearFlags != CameraClearFlags.Skybox)
        {
            mainCamera.clearFlags = CameraClearFlags.Skybox;
        }

        updateColorSpectrums();

        // Moving the orbit carries every child of it along with the player: sun, moon, clouds,
        // horizon, ground and sky plane.
        m_LocalPlayerOrbit.transform.position = player.position;

        if (mainCamera != null)
        {
            // The SunShafts component is looked up again each frame until one is found, and is
            // then pointed at the sun plane.
            if (m_ImageEffectSunShaft == null)
            {
                m_ImageEffectSunShaft = mainCamera.GetComponent<SunShafts>();
                if (m_ImageEffectSunShaft != null)
                    m_ImageEffectSunShaft.sunTransform = m_PlaneSun;
            }

            if (m_ImageEffectSunShaft != null)
            {
                m_ImageEffectSunShaft.sunColor = m_ColorSpectrums.GetSunlightColor((float)(m_World.gameTime % 24000) / 24000.0f);
                // The sunlight spectrum's alpha is replaced so the shaft colour is always opaque.
                m_ImageEffectSunShaft.sunColor.a = 1f;
            }

            updateFog();
            updateSunMoon();
            updateClouds();
        }

        Vector3 vPlayerPos = player.transform.position;
        if (m_SkyPlane != null)
            m_SkyPlane.transform.position = new Vector3(vPlayerPos.x, m_SkyPlane.transform.position.y, vPlayerPos.z);

        if (m_GroundPlane != null)
            m_GroundPlane.transform.position = new Vector3(m_GroundPlane.transform.position.x, 0, m_GroundPlane.transform.position.z);
    }

    /// <summary>
    /// Mixes the fog colour toward the sunlight colour by how much the camera looks toward the
    /// sun's side of the sky. With no valid local player it returns white.
    /// </summary>
    private Color calcSkyBlockColor(float _t, bool _useCameraLook)
    {
        if (m_World.GetLocalPlayer() == null || m_World.GetLocalPlayer().entityId == Entity.InvalidEntityId)
            return Color.white;

        float f2 = GetDayPhase(m_World.gameTime, _t) * 3.1415927f * 2.0f;
        // The horizontal direction flips depending on whether the sun is in the first or second
        // half of its cycle.
        Vector3 vec31 = (Mathf.Sin(f2) <= 0.0F) ? new Vector3(1.0F, 0.0F, -0.5f) : new Vector3(-1.0F, 0.0F, 0.5f);
        float f3 = _useCameraLook ? Vector3.Dot(m_World.GetLocalPlayer().GetCameraLook(_t), vec31) : 1f;

        if (f3 < 0.0F)
        {
            f3 = 0.0F;
        }

        float gameTimePct = (float)(m_World.gameTime % 24000) / 24000.0f;
        Color vec34 = m_ColorSpectrums.GetFogColor(gameTimePct);

        if (f3 > 0.0f)
        {
            Color vec35 = m_ColorSpectrums.GetSunlightColor(gameTimePct);
            float dl = Mathf.Min(GetDaylight(_t) * 1.3f, 1f);
            float t = f3 * dl * m_ColorSpectrums.GetSunColor(gameTimePct).a;
            // Example: f3 0.5, daylight 1 (dl 1) and sun alpha 0.8 give t = 0.4, so the result is
            // 60% fog colour and 40% sunlight, alpha included.
            vec34 = vec34 * (1 - t) + vec35 * t;
        }

        return vec34;
    }

    public override Color GetSunMoonLightColor()
    {
        // At night, the constant CloudColor is used instead of the spectrum.
        Color ret = GameConstants.CloudColor;
        if (m_World.IsDaytime())
        {
            ret = m_ColorSpectrums.GetSunlightColor((float)(m_World.gameTime % 24000) / 24000.0f);
        }
        return ret;
    }

    /// <summary>
    /// Interpolates between two angles in degrees along the shorter arc. Example: from 350 to 10
    /// with t 0.25 shifts from to -10, giving -5, which wraps to 355.
    /// </summary>
    private static float calcRotation(float _from, float _to, float _t)
    {
        if (System.Math.Abs(_to - _from) <= 180.0f)
        {
            return _from + (_to - _from) * _t;
        }

        if (_from < _to)
        {
            _to -= 360;
            float f3 = _from + (_to - _from) * _t;

            if (f3 < 0f)
            {
                f3 += 360f;
            }

            return f3;
        }

        _from -= 360;
        float f4 = _from + (_to - _from) * _t;

        if (f4 < 0f)
        {
            f4 += 360f;
        }

        return f4;
    }

    protected virtual void updateSunMoon()
    {
        // The interpolation value smooths movement between game time ticks. The wraps keep the
        // angle within 0..360.
        float f = GetDayPhase(m_World.gameTime, TimeSettings.Instance.interpolation) * 360f;

        if (f < 0)
        {
            f += 360f;
        }

        if (f > 360f)
        {
            f -= 360f;
        }

        m_SunAndMoonPlane.eulerAngles = new Vector3(0, 22.5f, f);

        // The lights are turned only when they are more than half a degree off, which avoids
        // rewriting the transform every frame.
        if (Mathf.Abs(m_SunAndMoonLight.transform.eulerAngles.z - f) > 0.5)
            m_SunAndMoonLight.transform.eulerAngles = new Vector3(0, 22.5f, f);

        GameObject lightSun = m_LightSun.gameObject;
        Color colorSL = GetSunMoonLightColor();
        bool deg = m_World.IsDaytime();

        // The spectrum alpha becomes the light's intensity, and the colour itself is set opaque.
        lightSun.light.intensity = colorSL.a;
        lightSun.light.color = new Color(colorSL.r, colorSL.g, colorSL.b, 1f);

        // SetActive is called only when the state changes. At any time exactly one of the sun and
        // moon lights is active.
        if (lightSun.activeSelf != deg)
            lightSun.SetActive(m_World.IsDaytime());

        GameObject lightMoon = m_LightMoon.gameObject;
        lightMoon.light.color = new Color(colorSL.r, colorSL.g, colorSL.b, 1f);
        if (lightMoon.activeSelf != !deg)
            lightMoon.SetActive(!m_World.IsDaytime());

        // The global alpha fades with moon phase. For example, phase 4 gives 0.75 by day and by
        // night.
        colorSL.a = 1f - (m_World.m_iMoonPhase / 16f);
        Shader.SetGlobalColor("_SunMoonlight", colorSL);
        if (m_World.IsDaytime())
        {
            Shader.SetGlobalVector("_SunMoonlightPosition", lightSun.transform.position);
            Shader.SetGlobalFloat("_SunMoonlightScale", 1f);
        }
        else
        {
            Shader.SetGlobalVector("_SunMoonlightPosition", lightMoon.transform.position);
            Shader.SetGlobalFloat("_SunMoonlightScale", 0.85f);
        }
    }

    /// <summary>
    /// Nothing is recoloured until a local player exists. The moon phase is recomputed first so
    /// later frames use the new value.
    /// </summary>
    public override void WorldTimeChanged()
    {
        if (m_World.GetLocalPlayer() == null)
            return;

        m_World.m_iMoonPhase = m_World.calcMoonPhase(TimeSettings.Instance.interpolation);

        float gameTimePct = (float)(m_World.gameTime % 24000) / 24000.0f;
        // Because GetDaylight caches by gameTime, the 1f here only matters when no other call has
        // computed daylight for this time yet.
        float dl = GetDaylight(1f);

        Color colorSK = m_ColorSpectrums.GetSkyColor(gameTimePct);

        // Skyplane
        if (m_SkyPlane != null)
            m_SkyPlane.renderer.material.SetColor("_MainColor", colorSK);

        // Horizon
        if (m_Horizon != null)
        {
            m_Horizon.renderer.material.SetColor("_ColorTop", colorSK);
            m_Horizon.renderer.material.SetColor("_ColorBottom", new Color(dl, dl, dl));

            // The window 3000..16000 of (gameTime + 8000) % 24000 covers game times 19001 to 23999
            // and 0 to 7999. In that window the sunlight colour goes to the sunset slot; otherwise
            // it goes to sundown.
            ulong sunrise = (m_World.gameTime + 8000) % 24000;
            if (sunrise > 3000 && sunrise < 16000)
            {
                m_Horizon.renderer.material.SetColor("_ColorSunset", m_ColorSpectrums.GetSunlightColor(gameTimePct));
                m_Horizon.renderer.material.SetColor("_ColorSundown", new Color(dl, dl, dl));
            }
            else
            {
                m_Horizon.renderer.material.SetColor("_ColorSunset", new Color(dl, dl, dl));
                m_Horizon.renderer.material.SetColor("_ColorSundown", m_ColorSpectrums.GetSunlightColor(gameTimePct));
            }

        }

        // Cloudplane
        if (m_CloudPlane != null)
        {
            Color colorCl = getCloudColor(TimeSettings.Instance.interpolation);
            // With image effects enabled, clouds are darkened to 85%.
            if (GamePrefs.GetBool(EnumGamePrefs.OptionsImageEffects))
                colorCl = colorCl * 0.85f;

            m_CloudPlane.renderer.material.SetColor("_MainColor", colorCl);
        }

        // Border
        if (m_LevelBorderBox != null)
        {
            Color fogLevelBorder = getFogLevelBorderBlockColor(TimeSettings.Instance.interpolation);

            m_LevelBorderBox.renderer.material.color = fogLevelBorder;
        }

        if (m_PlaneSun != null)
        {
            Color colorSu = m_ColorSpectrums.GetSunColor((float)(m_World.gameTime % 24000) / 24000.0f);
            m_PlaneSun.gameObject.renderer.material.SetColor("_MainColor", colorSu);
        }

        if (m_WaterPlanes.Count != 0)
        {
            Color colorWa = getWaterColor(TimeSettings.Instance.interpolation);
            foreach (Transform waterPlane in m_WaterPlanes)
                waterPlane.gameObject.renderer.material.color = colorWa;
        }
    }

    /// <summary>
    /// Returns the celestial angle as a fraction of a turn, with time 6000 at 0. The linear phase
    /// is mixed one third of the way toward a cosine ease. Example: time 12000 gives linear 0.25,
    /// eased 0.146 and result 0.2155. Time 0 gives 0.75 and 0.7845.
    /// </summary>
    public static float GetDayPhase(ulong _worldTime, float _t)
    {
        int timeOfDay = (int)(_worldTime % 24000);
        float phase = (timeOfDay + _t) / 24000.0f - 0.25f;

        if (phase < 0.0f)
        {
            phase += 1.0f;
        }

        if (phase > 1.0f)
        {
            phase -= 1.0f;
        }

        float linear = phase;
        {
            phase = 1.0F - (float)((System.Math.Cos(phase * Math.PI) + 1.0d) / 2.0d);
            phase = linear + (phase - linear) / 3.0F;
        }

        return phase;
    }

    /// <summary>
    /// Resizes only when the box exists, has a SelectionBox, and the first chunk cluster is not
    /// fixed size. Each chunk counts as 16 blocks, and the y component of the chunk positions sets
    /// the z scale. Example: chunks -2..1 give 64, scaled to 63.99.
    /// </summary>
    public override void CreateLevelBorderBox(World _world)
    {
        if (m_LevelBorderBox == null)
            return;

        SelectionBox selBox = m_LevelBorderBox.GetComponent<SelectionBox>();

        if (selBox != null && !_world.ChunkClusters[0].IsFixedSize)
        {
            float fXSize = (_world.ChunkClusters[0].ChunkMaxPos.x - _world.ChunkClusters[0].ChunkMinPos.x + 1) * 16;
            float fYSize = (_world.ChunkClusters[0].ChunkMaxPos.y - _world.ChunkClusters[0].ChunkMinPos.y + 1) * 16;

            m_LevelBorderBox.localScale = new Vector3(fXSize - 0.01f, 500, fYSize - 0.01f);
        }
    }

    /// <summary>
    /// Builds four water strips around the rectangle from worldX/worldZ with the given dimensions.
    /// The west and east strips span the depth plus waterSize at each end, so they cover the
    /// corners. Example: waterSize 100 and worldZDim 1000 give a west strip 100 by 1200, centred at
    /// worldX - 50, worldZ + 500, with scale 10 by 120.
    /// </summary>
    public override void SetColliders(float _worldX, float _worldZ, float _worldXDim, float _worldZDim, float _waterSize, float _bDistance)
    {
        float waterSizeWE = _waterSize;
        float waterSizeNS = 2 * _waterSize + _worldZDim;
        createShoreline(_worldX - .5f * waterSizeWE, _worldZ + _worldZDim / 2f, waterSizeWE / 10f, waterSizeNS / 10f, waterSizeWE, waterSizeNS, "WaterPlaneW");

        waterSizeWE = _waterSize;
        waterSizeNS = 2 * _waterSize + _worldZDim;
        createShoreline(_worldX + _worldXDim + .5f * waterSizeWE, _worldZ + _worldZDim / 2f, waterSizeWE / 10f, waterSizeNS / 10f, waterSizeWE, waterSizeNS, "WaterPlaneE");

        waterSizeWE = _worldXDim;
        waterSizeNS = _waterSize;
        createShoreline(_worldX + _worldXDim / 2f, _worldZ + _worldZDim + _waterSize / 2f, waterSizeWE / 10f, waterSizeNS / 10f, waterSizeWE, waterSizeNS, "WaterPlaneN");

        waterSizeWE = _worldXDim;
        waterSizeNS = _waterSize;
        createShoreline(_worldX + _worldXDim / 2f, _worldZ - _waterSize / 2f, waterSizeWE / 10f, waterSizeNS / 10f, waterSizeWE, waterSizeNS, "WaterPlaneS");
    }

    /// <summary>
    /// A scene object named BorderPlanes must exist, since its transform is used without a check.
    /// Each call adds a water plane with a mesh collider at sea level and a ground plane 12 below
    /// it without a collider. Only the water plane is tracked for recolouring.
    /// </summary>
    private void createShoreline(float _x, float _z, float _scaleX, float _scaleZ, float _texScaleX, float _texScaleZ, string _name)
    {
        Transform newSLPlane = GameObject.Find("BorderPlanes").transform;

        // water
        Transform goPlane = Instantiate(goWorldPlane.transform, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        goPlane.parent = transform;
        goPlane.localScale = new Vector3(_scaleX, 1f, _scaleZ);
        goPlane.position = new Vector3(_x, WorldConstants.SeaLevel, _z);
        goPlane.renderer.material.mainTextureScale = new Vector2(_texScaleX, _texScaleZ);
        goPlane.name = _name;
        goPlane.gameObject.AddComponent<MeshCollider>();
        goPlane.parent = newSLPlane;
        m_WaterPlanes.Add(goPlane);

        //ground

        Transform goPlaneGround = Instantiate(goWorldPlane.transform, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
        goPlaneGround.parent = transform;
        goPlaneGround.localScale = new Vector3(_scaleX, 1f, _scaleZ);
        goPlaneGround.position = new Vector3(_x, WorldConstants.SeaLevel - 12, _z);
        goPlaneGround.renderer.material.mainTextureScale = new Vector2(_texScaleX, _texScaleZ);
        goPlaneGround.name = _name + "Ground";
        goPlaneGround.parent = newSLPlane;
    }

    /// <summary>
    /// Treats _vCenter as the minimum corner: the transform is placed half a size beyond it.
    /// Example: (0,0,0) with size (10,2,4) gives position (5,1,2).
    /// </summary>
    private void udatePlane(Transform _transform, Vector3 _vCenter, Vector3 _vSize)
    {
        _transform.position = new Vector3(_vCenter.x + (_vSize.x / 2), _vCenter.y + (_vSize.y / 2), _vCenter.z + (_vSize.z / 2));
        _transform.localScale = new Vector3(_vSize.x, _vSize.y, _vSize.z);
    }

    private Color getCloudColor(float _t)
    {
        // The 0.05 lift keeps clouds from going fully black. At zero daylight they are 0.05 grey.
        float f = Math.Min(GetDaylight(_t) + 0.05f, 1f);
        return new Color(f, f, f);
    }

    private Color getWaterColor(float _t)
    {
        float value = GetDaylight(_t);

        // Example: daylight 0.5 gives (0.1, 0.1, 0.6), and full daylight gives (0.2, 0.2, 1).
        return new Color(value * 0.2f, value * 0.2f, Mathf.Min(value * 1.2f, 1f));
    }

    private Color getFogLevelBorderBlockColor(float _t)
    {
        float value = GetDaylight(_t);

        return new Color(value * GameConstants.FogColorLevelBorder.r, value * GameConstants.FogColorLevelBorder.g, value * GameConstants.FogColorLevelBorder.b, 0.3f);
    }
    /// <summary>
    /// Gives cos of the celestial angle, times 2 plus 0.5, clamped to 0..1. Time 6000 gives 1, time
    /// 12000 gives about 0.93, and time 18000 gives 0. The result is cached per gameTime, so a
    /// second call in the same tick ignores its _t.
    /// </summary>
    public override float GetDaylight(float _t)
    {
        if (lastWorldTimeDaylightCalculated == m_World.gameTime)
            return daylight;

        lastWorldTimeDaylightCalculated = m_World.gameTime;

        float celestialAngle = GetDayPhase(lastWorldTimeDaylightCalculated, _t);
        daylight = (float)System.Math.Cos(celestialAngle * Mathf.PI * 2.0f) * 2.0f + 0.5f;

        if (daylight < 0f)
        {
            daylight = 0f;
        }

        if (daylight > 1f)
        {
            daylight = 1f;
        }

        return daylight;
    }
}
