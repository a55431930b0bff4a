// Stand-in for the DTools toolkit's localization: a table of texts by key.
using System.Collections.Generic;
using UnityEngine;

namespace DTools
{
	public class DTextSource : ScriptableObject
	{
		public Dictionary<string, string> texts;

		public string GetLocalText(string key) => texts[key];
	}

	public class DLocalizationManager : DTextSource
	{
		static DLocalizationManager instance;

		// The default source, loaded from Resources/Localization.json.
		public static DLocalizationManager Instance => instance ?? (instance = Resources.Load<DLocalizationManager>("Localization"));
	}
}
