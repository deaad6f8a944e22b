using System.Collections.Generic;

/// <summary>
/// A block's or item's named properties from its XML; Params1 holds a property's first parameter.
/// </summary>
public class DynamicProperties
{
	/// <summary>Reading a name that is not set gives null.</summary>
	public class PropertyValues : Dictionary<string, string>
	{
		public new string this[string _key]
		{
			get
			{
				string value;
				return this.TryGetValue(_key, out value) ? value : null;
			}
			set
			{
				base[_key] = value;
			}
		}
	}

	public PropertyValues Values = new PropertyValues();

	public PropertyValues Params1 = new PropertyValues();
}
