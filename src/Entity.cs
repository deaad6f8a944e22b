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

	/// <summary>The engine's transform follows the entity's position.</summary>
	protected virtual void Update()
	{
		base.transform.position = this.position;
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
