/*
 * EntityAlive keeps its health in Stats.Health, and every change to health goes through that one
 * value. Each hit lowers health and starts a 20-frame attacked timer. Update counts that timer
 * down and, once the entity is in a world, ticks Stats with the frame time and the world's game
 * time. The three-argument DamageEntity checks IsDead before and after the hit, so a death is
 * counted only on the hit that ends the entity's life.
 */
using UnityEngine;

/// <summary>
/// An entity with health, senses, an inventory and its own movement.
/// </summary>
public class EntityAlive : Entity
{
	public string EntityName = string.Empty;

	/// <summary>The value of Stats.Health: damage, buffs and editors change the one value.</summary>
	public int Health
	{
		get { return (int)this.Stats.Health.Value; }
		set { this.Stats.Health.Value = value; }
	}

	public int TeamNumber;

	public bool Crouching;

	public bool MovementRunning;

	public bool AimingGun;

	public bool JetpackWearing;

	public bool ParachuteWearing;

	public bool usingGodModeFlying;

	public float MusculatureForce;

	public float LowLandsHopperLandsAccelerate = 0.1f;

	public float AIRBORNE_ACCELERATE = 0.02f;

	public Inventory inventory = new Inventory();

	public Equipment equipment = new Equipment();

	public EntityStats Stats = new EntityStats();

	public bool isEntityRemote;

	private EntitySenses senses = new EntitySenses();

	public virtual int GetMaxHealth()
	{
		return (int)this.Stats.Health.Max;
	}

	protected override void Awake()
	{
		base.Awake();
		// Links the stats back to this entity before any Update ticks them.
		this.Stats.Entity = this;
	}

	/// <summary>Frames that the entity still counts as attacked, after its last damage.</summary>
	public int hasBeenAttackedTime;

	public void DamageEntity(int _damage)
	{
		this.Health -= _damage;
		// Update lowers this by one per frame, so the entity counts as attacked for 20 frames.
		this.hasBeenAttackedTime = 20;
	}

	/// <summary>Ticks the stats and buffs each frame.</summary>
	protected override void Update()
	{
		base.Update();
		if (this.hasBeenAttackedTime > 0)
		{
			this.hasBeenAttackedTime--;
		}
		if (this.world != null)
		{
			// Stats tick only once the entity has a world.
			this.Stats.Tick(Time.deltaTime, this.world.gameTime);
		}
	}

	/// <summary>A death is counted for a player; a player who dealt it counts the kill and scores.</summary>
	public void DamageEntity(DamageSource _damageSource, int _strength, bool _criticalHit)
	{
		// Example: health 5 and a hit of 10 leave -5, so wasAlive is true and IsDead is now true,
		// and the death is counted. Any later hit returns early.
		bool wasAlive = !this.IsDead();
		this.DamageEntity(_strength);
		if (!wasAlive || !this.IsDead())
		{
			return;
		}
		if (this is EntityPlayer)
		{
			((EntityPlayer)this).Died++;
		}
		// The cast with as gives null when the attacker is not a player, so no kill is credited.
		EntityPlayer attacker = (_damageSource != null && this.world != null) ? this.world.GetEntity(_damageSource.attackerEntityId) as EntityPlayer : null;
		// A player who kills itself scores nothing.
		if (attacker != null && attacker != this)
		{
			if (this is EntityPlayer)
			{
				attacker.KilledPlayers++;
			}
			else
			{
				attacker.KilledZombies++;
			}
			attacker.Score++;
		}
	}

	public void Kill(DamageSource _damageSource)
	{
		// This sets health directly, so no death, kill or attacked timer is counted.
		this.Health = 0;
	}

	public bool IsDead()
	{
		return this.Health <= 0;
	}

	public EntitySenses GetEntitySenses()
	{
		return this.senses;
	}

	public virtual float GetSeeDistance()
	{
		return 30f;
	}

	public virtual Vector3 getHeadPosition()
	{
		return this.position + new Vector3(0f, this.height, 0f);
	}

	protected virtual float getSpeedModifier()
	{
		return Constants.cWalkSpeed;
	}

	protected virtual string GetSoundHurt()
	{
		return null;
	}

	protected virtual string GetSoundHurt(int _damageStrength)
	{
		return this.GetSoundHurt();
	}

	protected virtual string GetSoundHurtSmall()
	{
		return null;
	}

	protected virtual bool isDetailedHeadBodyColliders()
	{
		return false;
	}

	public virtual float GetSightDetectionScale()
	{
		return 1f;
	}

	public virtual float GetLightBrightness()
	{
		return 1f;
	}

	public bool IsHoldingLight()
	{
		return false;
	}

	public virtual void SetDamagedTarget(EntityAlive _attackTarget)
	{
	}
}
