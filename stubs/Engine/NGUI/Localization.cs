// Stand-in for the UI kit's Localization: the texts by key; a key without a text is its own text.
using System.Collections.Generic;

public static class Localization
{
	public static Dictionary<string, string> dictionary = new Dictionary<string, string>();

	public static string[] knownLanguages = new string[] { "English" };

	public static string language = "English";

	public static string Get(string _key)
	{
		string text;
		return dictionary.TryGetValue(_key, out text) ? text : _key;
	}

	public static bool Exists(string _key)
	{
		return dictionary.ContainsKey(_key);
	}
}
