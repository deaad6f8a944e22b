using UnityEngine;

/// <summary>
/// An object that lives in the world: its id, position, rotation, motion and spawn state.
/// </summary>
public class Entity : MonoBehaviour
{
	public const int InvalidEntityId = -1;

	public static GameManager gameManager;

	public World world;

	public int entityId;

	public Vector3 position;

	public Vector3 rotation;

	public Vector3 motion;

	public float height = 1.8f;

	public float width = 0.6f;

	public float depth = 0.6f;

	public bool Climbing;

	/// <summary>Where the entity came from, when a spawner made it.</summary>
	public EnumSpawnerSource spawnerSource;

	/// <summary>While set, the entity editor moves it by entityEditMove, once a frame.</summary>
	public bool bEntityEditMove;

	public Vector3 entityEditMove;

	/// <summary>The world removes the entity at its next tick.</summary>
	public bool IsMarkedForUnload;

	public float fallDistance;

	public bool isFlying;

	public bool IsPlayer;

	public bool Spawned;

	public Entity AttachedToEntity;

	public EModelBase emodel;

	protected virtual void Awake()
	{
		this.emodel = new EModelBase();
	}

	protected virtual void Start()
	{
	}

	/// <summary>The engine's transform follows the entity's position and rotation; an edit move is applied.</summary>
	protected virtual void Update()
	{
		if (this.bEntityEditMove)
		{
			this.position += this.entityEditMove;
			this.entityEditMove = Vector3.zero;
		}
		base.transform.position = this.position;
		base.transform.eulerAngles = this.rotation;
	}

	public float yaw
	{
		get { return this.rotation.y; }
	}

	/// <summary>The box the entity fills: width x height x depth, standing on its position.</summary>
	public Bounds boundingBox
	{
		get { return new Bounds(this.position + new Vector3(0f, this.height / 2f, 0f), new Vector3(this.width, this.height, this.depth)); }
	}

	public bool IsInWater()
	{
		return this.world != null && Block.list[this.world.GetBlock(World.worldToBlockPos(this.position)).type].blockMaterial.IsLiquid;
	}

	public virtual void SetRotation(Vector3 _rotation)
	{
		this.rotation = _rotation;
		base.transform.eulerAngles = _rotation;
	}

	public void SetSpawnerSource(EnumSpawnerSource _source)
	{
		this.spawnerSource = _source;
	}

	public void MarkToUnload()
	{
		this.IsMarkedForUnload = true;
	}

	public EntityType entityType
	{
		get { return this.IsPlayer ? EntityType.Player : EntityType.Unknown; }
	}

	/// <summary>A sound that the entity makes; sound is the engine's part.</summary>
	public void PlayOneShot(string _clipName)
	{
	}

	public virtual int GetWeight()
	{
		return 70;
	}

	public Vector3 GetPosition()
	{
		return this.position;
	}

	public bool IsSpawned()
	{
		return this.Spawned;
	}

	protected virtual void onSpawnStateChanged()
	{
	}

	public virtual bool CanMapIconBeSelected()
	{
		return false;
	}

	public virtual bool IsDrawMapIcon()
	{
		return false;
	}

	public virtual int GetLayerForMapIcon()
	{
		return 0;
	}

	public virtual bool IsClientControlled()
	{
		return false;
	}

	public virtual bool IsSavedToFile()
	{
		return true;
	}

	public virtual bool IsSavedToNetwork()
	{
		return true;
	}

	public virtual void VisiblityCheck(float _distanceSqr, bool _masterIsZooming)
	{
	}

	public virtual void OnUpdateLive()
	{
	}

	public virtual void moveEntityHeaded(float _moveStrafe, float _moveForward)
	{
	}

	protected virtual void jump()
	{
	}

	protected virtual void falling(float _v, Vector3 _fallMotion)
	{
	}
}
