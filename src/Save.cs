/*
 * Keeps one persistent Data record behind static members and stores it as JSON in PlayerPrefs
 * under a fixed key. The first Save to wake becomes the instance, survives scene loads and loads
 * at once. It stamps the play time and saves on pause and on quit.
 */
using UnityEngine;

public class Save : MonoBehaviour {

	#region class

	[System.Serializable]
	public class Data {
		public int stageIndex = 0;
		public int langauge = -1;
		public long lastPlayTime = System.DateTime.Now.Ticks;
	}

	#endregion

	#region field & static field

	const string saveKey = "SaveData";

	static Save instance;

	public Data dataValue = null;

	#endregion

	#region property & static property

	public static Data data {

		get {
			// Throws if read before any Save has run Awake, since instance is still null.
			return instance.dataValue;
		}
		set {
			instance.dataValue = value;
		}
	}

	public static bool isJapanese {

		get {
			return data.langauge == 0;
		}
	}

	#endregion

	void Awake () {

		if (instance != null) {

			// Only this duplicate component is destroyed; its GameObject stays.
			Destroy(this);
			return;
		}

		instance = this;

		DontDestroyOnLoad (gameObject);

		DataLoad ();
	}

	void Start () {

	}

	void Update () {

	}

	/// <summary>
	/// The flag is true when the app is being paused, so saving happens on the way into the
	/// background.
	/// </summary>
	void OnApplicationPause (bool pause) {

		if (pause) {
			
			data.lastPlayTime = System.DateTime.Now.Ticks;

			DataSave ();
		} else {

		}
	}

	void OnApplicationQuit () {

		data.lastPlayTime = System.DateTime.Now.Ticks;

		DataSave ();
	}

	// セーブ
	public static void DataSave () {

		Debug.Log ("Save");

		try {

			string plainData = JsonMapper.ToJson (data);

			PlayerPrefs.SetString (saveKey, plainData);

		} catch {

			Debug.Log ("Save Failure");
		}
	}

	// ロード
	public static void DataLoad () {

		Debug.Log ("Load");

		try {

			string plainData = PlayerPrefs.GetString (saveKey);

			data = JsonMapper.ToObject <Data> (plainData);

		} catch {

			Debug.Log ("Load Failure");
		}

		// If nothing usable was loaded, a new record starts at stage 0 with language -1, so
		// isJapanese is false.
		if (data == null) {
			data = new Data ();
		}
	}
}
