/*
 * Asks for a language on first launch, stores the choice in Save.data, and opens external pages or
 * quits on request.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public GameObject chooseLanguage;

	void Start () {
		// A value of -1 means no language has been chosen yet.
		if(Save.data.langauge == -1)
		{
			chooseLanguage.SetActive(true);
		}
	}

	void Update () {
	
	}

	void OpenBlog()
	{
		Application.OpenURL("http://ameblo.jp/allenia/");
	}

	void OpenStroll()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.DaldaLor.Stroll");
	}

	void OpenBOL()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.allenia.limitbattle");
	}

	void SetLanguage(int language)
	{
		Save.data.langauge = language;
		chooseLanguage.SetActive(false);
	}

	void Exit()
	{
		Application.Quit();
	}
}
