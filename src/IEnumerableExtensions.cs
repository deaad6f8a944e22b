/*
 * IsEmpty extends any sequence, true when Any finds no first element.
 */
using System.Collections.Generic;
using System.Linq;

public static class IEnumerableExtensions
{
	public static bool IsEmpty<T>(this IEnumerable<T> _e)
	{
		return !_e.Any();
	}
}
