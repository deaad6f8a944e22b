/// <summary>
/// A stat of a living player (stomach, water) with its maximum and its network sync rate.
/// </summary>
public class LiveStats
{
	public int MaxLifeLevel;

	public int LifeLevel;

	public float SyncRate;

	public LiveStats(int _maxLifeLevel, float _syncRate)
	{
		this.MaxLifeLevel = _maxLifeLevel;
		this.LifeLevel = _maxLifeLevel;
		this.SyncRate = _syncRate;
	}
}
