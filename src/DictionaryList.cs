using System.Collections.Generic;

/// <summary>
/// A dictionary whose values are also kept in a list, in the order they were added.
/// </summary>
public class DictionaryList<TKey, TValue>
{
	public Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();

	public List<TValue> list = new List<TValue>();

	public void Add(TKey _key, TValue _value)
	{
		this.dict.Add(_key, _value);
		this.list.Add(_value);
	}

	public void Remove(TKey _key)
	{
		TValue value;
		if (this.dict.TryGetValue(_key, out value))
		{
			this.dict.Remove(_key);
			this.list.Remove(value);
		}
	}
}
