using System.Collections.Generic;

/// <summary>
/// The groups that items and blocks are sorted into, by their GroupName.
/// </summary>
public class Groups
{
	/// <summary>Every group that an item or block names, sorted if asked, with the empty group first if asked.</summary>
	public static string[] GetGroupNameArray(bool _bSorted, bool _bWithEmptyGroup)
	{
		List<string> names = new List<string>();
		foreach (ItemClass itemClass in ItemClass.list)
		{
			if (itemClass != null && !(itemClass is ItemUnknown))
			{
				string name = itemClass.IsBlock() ? Block.list[itemClass.Id].GroupName : itemClass.GroupName;
				if (name != null && !names.Contains(name))
				{
					names.Add(name);
				}
			}
		}
		if (_bSorted)
		{
			names.Sort();
		}
		if (_bWithEmptyGroup)
		{
			names.Insert(0, string.Empty);
		}
		return names.ToArray();
	}
}
