using System.Collections.Generic;

/// <summary>
/// Objects by an integer key; Remove hands back what it removed.
/// </summary>
public class PathPointMap
{
	private Dictionary<int, object> values = new Dictionary<int, object>();

	public void Add(int _key, object _value)
	{
		this.values[_key] = _value;
	}

	public void Put(int _key, object _value)
	{
		this.values[_key] = _value;
	}

	public void Clear()
	{
		this.values.Clear();
	}

	/// <summary>Calls the action with each object.</summary>
	public void map(System.Action<object> _action)
	{
		foreach (object value in new List<object>(this.values.Values))
		{
			_action(value);
		}
	}

	public object Get(int _key)
	{
		object value;
		this.values.TryGetValue(_key, out value);
		return value;
	}

	public bool ContainsKey(int _key)
	{
		return this.values.ContainsKey(_key);
	}

	public object Remove(int _key)
	{
		object value = this.Get(_key);
		this.values.Remove(_key);
		return value;
	}
}
