/*
 * Gives a MonoBehaviour type a static Instance. A persistent first copy survives scene loads and
 * later copies destroy themselves; with non-persistent copies, the newest one wins.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	public static T Instance;
	public bool IsPersistant;

	protected virtual void singletonAwake()
	{
	}

	protected virtual void singletonCreated()
	{
	}

	protected virtual void Awake()
	{
		if (IsPersistant)
		{
			if (!(bool)Instance)
			{
				Instance = this as T;
				Instance.singletonCreated();
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				DestroyObject(gameObject);
			}
		}
		else
		{
			Instance = this as T;
			Instance.singletonCreated();
		}

		// For a destroyed duplicate this calls singletonAwake on the earlier Instance again.
		Instance.singletonAwake();
	}
}
