/*
 * Lazily created singleton whose base methods are no-op defaults with the debug menu and god mode
 * off; the first access to Instance creates a DebugInterfaceTemp.
 */
using UnityEngine;

public class DebugInterface
{
	private static DebugInterface instance;

	public static DebugInterface Instance
	{
		get
		{
			if (DebugInterface.instance == null)
			{
				DebugInterface.instance = DebugInterface.createInstance();
			}
			return DebugInterface.instance;
		}
	}

	private static DebugInterface createInstance()
	{
		if (DebugInterface.instance != null)
		{
			return DebugInterface.instance;
		}
		DebugInterface.instance = new DebugInterfaceTemp();
		return DebugInterface.instance;
	}

	public virtual void CheckAdditionalGameControls(World _world)
	{
	}

	public virtual bool IsDebugMenuEnabled()
	{
		return false;
	}

	public virtual void MoveGodMode(MovementInput movementInput, EntityAlive _entity)
	{
	}

	public virtual void GodModeMoveEntity(EntityAlive _entity, float _moveForward, float _moveStrafe)
	{
	}

	public virtual void GodModeMoveEntityFree(Entity _entity, float _mForward, float _mStrafe)
	{
	}

	public virtual bool IsGodMode(EntityAlive _entity)
	{
		return false;
	}
}
