using System.Collections.Generic;

/// <summary>
/// Objects by an integer key; Remove hands back what it removed.
/// </summary>
public class PathPointMap
{
	private Dictionary<int, object> map = new Dictionary<int, object>();

	public void Add(int _key, object _value)
	{
		this.map[_key] = _value;
	}

	public object Get(int _key)
	{
		object value;
		this.map.TryGetValue(_key, out value);
		return value;
	}

	public bool ContainsKey(int _key)
	{
		return this.map.ContainsKey(_key);
	}

	public object Remove(int _key)
	{
		object value = this.Get(_key);
		this.map.Remove(_key);
		return value;
	}
}
