// Stand-in for the localization package (Language, LanguageCode): not that package. Texts come from the game's
// language file Resources/Language/EN.txt, a `KEY = text` line each (a text keeps its trailing spaces); a missing key is shown as itself.
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode { EN, KO }

public static class Language
{
	static Dictionary<string, string> texts;

	public static LanguageCode CurrentLanguage() { return LanguageCode.EN; }

	public static string Get(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			TextAsset file = Resources.Load<TextAsset>("Language/" + CurrentLanguage());
			foreach (string line in file == null ? new string[0] : file.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimStart(' ').TrimEnd('\r');
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
