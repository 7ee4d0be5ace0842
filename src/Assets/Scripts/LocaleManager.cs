using System;
using System.Collections.Generic;
using UnityEngine;

// The game's texts, from the English locale file of Resources: one KEY=text a line.
public class LocaleManager
{
	private static Dictionary<string, string> literals = new Dictionary<string, string>();

	public static void loadCurrentLocale()
	{
		TextAsset file = (TextAsset)Resources.Load("Locale/English", typeof(TextAsset));
		foreach (string line in file.text.Split('\n'))
		{
			int i = line.IndexOf('=');
			if (i > 0) literals[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
		}
	}

	// A key the file lacks, such as a name in the credits, is its own text.
	public static string getLiteral(string key)
	{
		string text;
		return literals.TryGetValue(key, out text) ? text : key;
	}

	public static string getLiteral(string key, string name, string value)
	{
		return getLiteral(key).Replace("%" + name + "%", value);
	}

	public static string getLiteral(string key, string name, string value, string name2, string value2)
	{
		return getLiteral(key, name, value).Replace("%" + name2 + "%", value2);
	}
}
