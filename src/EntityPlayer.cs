/*
 * Turns a living entity into a player. It keeps the model's visibility in step with the spawn
 * state and view distance, picks walking speed and air control from stance and worn gear, and
 * scales how easily the player is seen by light and stance. It also places the player on respawn.
 * Update does its work only once the game has started: it moves the chunk observer and aims the
 * head and arms by pitch. Food, water, spawn points and scoreboard counts are kept in public
 * fields for other code to read and write.
 */
using UnityEngine;

public class EntityPlayer : EntityAlive
{
	/// <summary>
	/// Value of selectedSpawnPointKey when no point is chosen; unless some key in SpawnPoints
	/// equals it, Respawn finds no match and uses the centre column.
	/// </summary>
	public const long cSpawnPointKeyInvalid = -1L;

	
	/// <summary>
	/// Set from world.gameTime by SetDamagedTarget whenever the player damages a zombie.
	/// </summary>
	public ulong LastZombieAttackTime;
	/// <summary>
	/// Multiplies the base jump velocity 0.41 in jump; the default 1.1 gives 0.451.
	/// </summary>
	public float jumpStrength = 1.1f;

	/// <summary>
	/// IsDrawMapIcon shows the icon only when this and the spawn state are both true.
	/// </summary>
	public bool IsFriendOfLocalPlayer;

	public LiveStats Stomach = new LiveStats(Constants.cPlayerMaxStomach, Constants.cPlayerStatsSyncRate);
	public LiveStats Water = new LiveStats(Constants.cPlayerMaxWater, Constants.cPlayerStatsSyncRate);

	
	/// <summary>
	/// When set, Update moves it to the player's position every frame once the game has started.
	/// </summary>
	public ChunkCluster.ChunkObserver ChunkObserver;

	public SpawnPosition lastSpawnPosition = SpawnPosition.Undef;
	/// <summary>
	/// Respawn compares this with each key in SpawnPoints.
	/// </summary>
	public long selectedSpawnPointKey = cSpawnPointKeyInvalid;
	public SpawnPointList SpawnPoints = new SpawnPointList();

	/// <summary>The biomes where the player stands, as the server last told.</summary>
	public BiomeData biomeData = new BiomeData();

	public Biome biomeStandingOn = WorldBiomeProvider.Default;

	public bool IsSpectator;

	/// <summary>The scoreboard's counts: zombies and players killed, the score and the deaths.</summary>
	public int KilledZombies;

	public int KilledPlayers;

	public int Score;

	public int Died;

	public EntityPlayer()
		: base()
	{
	}

    protected override void Awake()
    {
        base.Awake();
        // Set after base setup so the entity counts as a player from its first frame.
        IsPlayer = true;
    }

	protected override void Start()
	{
		base.Start();
        // The model stays hidden until spawned; onSpawnStateChanged updates it afterwards.
        emodel.SetVisible(Spawned);
	}

    public override float GetSeeDistance()
    {
        return 80;
    }

	public override Vector3 getHeadPosition()
	{
		// Without a model or head bone, the head is taken as 0.15 below the top of the entity's
		// height.
		if (emodel != null && emodel.GetHeadTransform() != null)
		{
			return emodel.GetHeadTransform().position;
		}
		else
		{
			return transform.position + new Vector3(0, height - 0.15f, 0);
		}
	}

	protected override void Update()
	{
		base.Update();

		// Before the game starts nothing below runs, so the observer and the avatar angles stay
		// where they are.
		if (!ClientEntity.gameManager.gameStatsManager.IsGameStarted())
		{
			return;
		}

		if (ChunkObserver != null)
		{
			ChunkObserver.SetPosition(GetPosition());
		}

		if (emodel.avatarController != null)
		{
      emodel.avatarController.SetHeadAngles(rotation.x, 0);
			// Arms follow the head's pitch plus 90 degrees while an item that can be held is in
			// hand, otherwise they go back to neutral.
			if (inventory.holdingItem != null && inventory.holdingItem.CanHold())
			{
        emodel.avatarController.SetArmsAngles(rotation.x + 90, 0);
			}
			else
			{
        emodel.avatarController.SetArmsAngles(0, 0);
			}
    }
    


	}

	protected override float getSpeedModifier()
	{
		// Crouching while running gives 1.25 times walk speed, not run speed.
		if (Crouching)
		{
			if (MovementRunning)
            {
				return Constants.cWalkSpeed * 1.25f;
            }
			else
            {
				return Constants.cCrouchSpeed;
            }
		}
		else if (MovementRunning)
        {
			return Constants.cRunSpeed;
        }
        else
        {
        return Constants.cWalkSpeed;
        }

	}

	public UnityEngine.Color GetTeamColor()
	{
		// TeamNumber indexes cTeamColors directly, so it must be within the array's range.
		UnityEngine.Color result = Constants.cTeamColors[TeamNumber];
		return result;
	}

	protected override void jump()
	{
		base.jump();
		// Replaces the vertical velocity that base.jump set.
		motion.y = 0.41f * jumpStrength;
	}

	protected override void falling(float _v, Vector3 _fallMotion)
	{
		// base.falling is skipped entirely while flying.
		if (isFlying)
		{
			return;
		}
		base.falling(_v, _fallMotion);
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();

		GetEntitySenses().ClearSounds();

	}

	public override void moveEntityHeaded(float _moveStrafe, float _moveForward)
	{

		// An attached player gets no movement from here.
		if (AttachedToEntity != null)
		{
			return;
		}

		// The jetpack sets ground acceleration for the base call (0.05 walking, 0.3 running) and
		// then restores it. It keeps 60% of the vertical motion from before the call and drops
		// whatever the base set; for example, 1.0 becomes 0.6.
		if (JetpackWearing)
		{
			float oldMotionY = motion.y;
			float llAccelerate = LowLandsHopperLandsAccelerate;
			if (!MovementRunning)
			{
				LowLandsHopperLandsAccelerate = 0.05f;
			}
			else
			{
				LowLandsHopperLandsAccelerate = 0.3f;
			}
			base.moveEntityHeaded(_moveStrafe, _moveForward);
			motion.y = oldMotionY * 0.6f;
			LowLandsHopperLandsAccelerate = llAccelerate;
		}
		else if (ParachuteWearing)
		{
			// The parachute forces ground and airborne acceleration to 0.025 for the base call and
			// damps vertical motion to 65%. fallDistance is cleared while descent is slower than
			// 1, and both fields are restored after the call.
			float llAccelerate = LowLandsHopperLandsAccelerate;
			LowLandsHopperLandsAccelerate = 0.025f;
			float airBorneMod = AIRBORNE_ACCELERATE;
			AIRBORNE_ACCELERATE = 0.025f;
			base.moveEntityHeaded(_moveStrafe, _moveForward);
			motion.y *= 0.65f;
			if (motion.y > -1.0f)
			{
				fallDistance = 0;
			}
			LowLandsHopperLandsAccelerate = llAccelerate;
			AIRBORNE_ACCELERATE = airBorneMod;
		}
		else if (usingGodModeFlying)
		{
			// Movement is handed over completely; note that forward is passed before strafe here,
			// the reverse of this method's own parameters.
			DebugInterface.Instance.GodModeMoveEntity(this, _moveForward, _moveStrafe);
		}
		else
		{
			base.moveEntityHeaded(_moveStrafe, _moveForward);
		}
	}

	public override int GetMaxHealth()
	{
		return 100;
	}
    protected override string GetSoundHurt(int _damageStrength)
    {
        // Hits above 15 use the normal hurt sound, which is also used when there is no small one;
        // a 10-point hit with a small sound defined plays the small one.
        return (_damageStrength > 15 || GetSoundHurtSmall() == null) ? GetSoundHurt() : GetSoundHurtSmall();
    }

    protected override bool isDetailedHeadBodyColliders()
    {
        return true;
    }


    public override bool CanMapIconBeSelected()
    {
        return GameStats.GetBool(EnumGameStats.IsSpawnNearOtherPlayer);
    }

    public override bool IsDrawMapIcon()
    {
        return IsSpawned() && IsFriendOfLocalPlayer;
    }

    public override bool IsClientControlled()
    {
        return true;
    }

    protected override void onSpawnStateChanged()
    {
        base.onSpawnStateChanged();
        emodel.SetVisible(Spawned);
    }

	public override int GetLayerForMapIcon()
	{
		return 19;
	}

	/// <summary>Where the player looks: his pitch and yaw; _t is the part of the frame since the last tick.</summary>
	public Vector3 GetCameraLook(float _t)
	{
		// Unity applies pitch about X before yaw about Y, so the +Z forward vector tilts and then
		// turns.
		return Quaternion.Euler(new Vector3(rotation.x, rotation.y, 0f)) * new Vector3(0f, 0f, 1f);
	}

    public virtual void OnHUD(GUIInGame _guiInGame)
    {
    }

	public bool CanHeal()
	{
		// False both when dead and when at full health, so only a wounded, living player can heal.
		return Health > 0 && Health < GetMaxHealth();
	}

	public override bool IsSavedToFile()
	{
		return false;
	}

	public override bool IsSavedToNetwork()
	{
		return false;
	}

	public override float GetSightDetectionScale()
	{
        // Full light (0.6 or more) gives 1.0, or 0.8 when crouching. In darker light a held light
        // gives 0.9. Otherwise the result is 1.0, or 0.5 when crouching, times 0.25 below 0.3
        // brightness and 0.5 above it; crouching at 0.2 without a light gives 0.125.
        float detectionScale = 1.0f;
        float lightBrightness = GetLightBrightness();
        
        if (lightBrightness >= 0.6f)
        {
            if (Crouching)
            {
                detectionScale = 0.8f;
            }
        }
        else
        {
            if (IsHoldingLight()) 
            {
                detectionScale = 0.9f;
            }
            else 
            {
                if (Crouching)
                {
                    detectionScale = 0.5f;
                }

                if (lightBrightness < 0.3f)
                {
                    detectionScale *= 0.25f;
                }
                else 
                {
                    detectionScale *= 0.5f;
                }
            }
        }
	
		return detectionScale;
	}

	public override void SetDamagedTarget(EntityAlive _attackTarget)
	{
        // Only zombie targets update the timestamp, and base is not called.
        if (_attackTarget is EntityZombie)
		{
			LastZombieAttackTime = world.gameTime;
		}
	}

    public virtual void SwitchFirstPersonView(bool _bLerpPosition)
    {
    }

    public virtual void EnableCamera(bool _b)
    {
    }

	public override void VisiblityCheck(float _distanceSqr, bool _masterIsZooming)
	{
		if(!Spawned)
		{
			return;
		}
		// The limits are squared distances: 160 units when zooming, 120 otherwise.
		bool visible = _distanceSqr < (_masterIsZooming ? 25600 : 14400);
		// While dead or with MusculatureForce non-zero, the model's visibility is left as it was.
		if (!IsDead() && MusculatureForce == 0)
		{
			emodel.SetVisible(visible);
		}
	}

	/// <summary>
	/// The player comes back alive with full health: on its selected spawn point, or beside it when
	/// it chose near, where it has one; else where a new player starts, on the top block of the
	/// world's centre column.
	/// </summary>
	public virtual void Respawn(RespawnType _reason)
	{
		this.Health = this.GetMaxHealth();
		int selected = -1;
		// The loop does not break, so if keys repeat the last matching index wins; it stays -1
		// when nothing matches.
		for (int i = 0; i < this.SpawnPoints.Count; i++)
		{
			if (this.SpawnPoints.GetKey(i) == this.selectedSpawnPointKey)
			{
				selected = i;
			}
		}
		Vector3i pos = new Vector3i(0, Chunk.cSizeY - 1, 0);
		// NewGame always takes the column path, even with a point selected.
		if (_reason != RespawnType.NewGame && selected >= 0)
		{
			pos = this.SpawnPoints[selected];
			// NearBedroll tries +x, -x, +z and -z in that order and moves to the first block of
			// type 0. If none is free it stays on the point itself, and other reasons use the
			// point directly.
			Vector3i[] sides = (_reason == RespawnType.NearBedroll) ? new Vector3i[] { new Vector3i(1, 0, 0), new Vector3i(-1, 0, 0), new Vector3i(0, 0, 1), new Vector3i(0, 0, -1) } : new Vector3i[0];
			foreach (Vector3i side in sides)
			{
				if (this.world.GetBlock(pos + side).type == 0)
				{
					pos += side;
					break;
				}
			}
		}
		else
		{
			// Walks down while the block is type 0, stopping at the first solid block or at y 0,
			// then steps one up; a top solid block at y 60 gives 61.
			while (pos.y > 0 && this.world.GetBlock(pos).type == 0)
			{
				pos.y--;
			}
			pos.y++;
		}
		// Adding 0.5 centres the player on the block in x and z.
		this.position = new Vector3(pos.x + 0.5f, pos.y, pos.z + 0.5f);
	}

	public virtual void SetControllable(bool _b)
	{
	}
}
