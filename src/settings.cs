/*
 * Keeps two integer settings, text state and language state, in memory and in PlayerPrefs behind a
 * static instance; Start loads saved values and each setter writes through at once.
 */
using UnityEngine;

public class settings : MonoBehaviour {
	public static settings instance;
	/// <summary>
	/// Default 1, used when nothing is saved and until Start has loaded a value.
	/// </summary>
	int textstate = 1;
	int languagestate = 1;

	void Awake()
	{
		// Each new settings object replaces the static instance.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		GetSettingsData ();
	}

	void GetSettingsData()
	{
		if (PlayerPrefs.HasKey ("TextState")) {
			textstate = PlayerPrefs.GetInt ("TextState");		
		}
		if (PlayerPrefs.HasKey ("LanguageState")) {
			languagestate = PlayerPrefs.GetInt ("LanguageState");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public int GetSettingTextState()
	{
		return textstate;
	}

	public int GetSettingLanguageState()
	{
		return languagestate;
	}

	public void SetSettingTextState(int state)
	{
		textstate = state;
		// Saved at once so GetSettingsData reads it back on the next start.
		PlayerPrefs.SetInt("TextState",textstate);
	}

	public void SetSettingLanguageState(int state)
	{
		languagestate = state;
		PlayerPrefs.SetInt("LanguageState",languagestate);
	}
}
