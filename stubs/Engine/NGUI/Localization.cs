// Stand-in for NGUI 2.x's Localization: one shared component holding the current language's "key = value" table.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	// The one in the scene, or a new one kept across scenes.
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (Localization)FindObjectOfType(typeof(Localization));
				if (mInstance == null)
				{
					var go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public string startingLanguage = "zh_TW";
	string mLanguage;
	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	// Remembered in PlayerPrefs "Language"; setting it loads the TextAsset of that name from Resources.
	public string currentLanguage
	{
		get { Init(); return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			mDictionary.Clear();
			var asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (asset == null || asset.text == null) return;
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	void Init() { if (mLanguage == null) currentLanguage = PlayerPrefs.GetString("Language", startingLanguage); }

	// The text for key in the current language, or the key itself when there is none.
	public string Get(string key)
	{
		string val;
		Init();
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
