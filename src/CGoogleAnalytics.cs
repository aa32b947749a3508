/*
 * Holds the tracking settings and builds one GoogleAnalyticsForApps tracker lazily, on first read
 * of analytics or on an explicit Connect call.
 */
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour {
	public string appname;																					//アプリ名					Googleアナリティクスのプロパティ→追跡情報
	public string appversion = "0.0.1";																		//アプリバージョン			Googleアナリティクスのプロパティ→追跡情報
	public string profileId;																				//プロファイルID			Googleアナリティクスのプロパティ→追跡情報
	public bool autoConnect = true;																			//オートコネクトを行うか
	private GoogleAnalyticsForApps m_ga;																	//GoogleAnalyticsForAppsクラスの実態
	
	//プロパティ
	public GoogleAnalyticsForApps analytics																	//自分自身のプロパティ
	{
		get 
		{
			// With autoConnect off, the property returns null until Connect has been called.
			if (m_ga == null && autoConnect)																//実態が無く、オートコネクトがONだった場合
			{
				Connect();																					//Connectメソッド起動
			}
			return m_ga;																					//実態を返す
		}
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	//Connectメソッド
	public void Connect()
	{
		// Repeated calls keep the existing tracker instead of building a new one.
		if (m_ga == null)																					//実態が無い場合
		{
			m_ga = new GoogleAnalyticsForApps(profileId, appname, appversion, this);						//実態を生成
		}
	}
}
