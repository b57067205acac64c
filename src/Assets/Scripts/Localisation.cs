using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings in the player's language, read from Resources/Localisation/&lt;Language&gt;.txt (key=text lines).
/// </summary>
public static class Localisation {
	public static bool LanguageLoaded;
	public static Languages CurrentLanguage = Languages.English;
	static Dictionary<string, string> Strings = new Dictionary<string, string>();

	/// <summary>
	/// The language chosen on SelectLanguage (PlayerPrefs "TestLanguage"), English when none.
	/// </summary>
	public static Languages GetCurrentLanguage() {
		Languages language;
		if (System.Enum.TryParse(PlayerPrefs.GetString("TestLanguage"), out language)) {
			return language;
		}
		return Languages.English;
	}

	public static string GetString(string key) {
		if (!LanguageLoaded) {
			CurrentLanguage = GetCurrentLanguage();
			Strings.Clear();
			TextAsset file = Resources.Load("Localisation/" + CurrentLanguage) as TextAsset;
			foreach (string line in file.text.Split('\n')) {
				int separator = line.IndexOf('=');
				if (separator > 0) {
					Strings[line.Substring(0, separator)] = line.Substring(separator + 1).Trim();
				}
			}
			LanguageLoaded = true;
		}
		return Strings[key];
	}
}
