/*
 * Sends a session start, a screen view and one event to Google Analytics when the object starts
 * and again each time the app resumes, and ends the session on pause and on quit. The
 * CGoogleAnalytics reference is static, so the first Awake that finds one in the scene fills it
 * for every instance.
 */
using UnityEngine;

public class AnalyticsEvent : MonoBehaviour {
	public static CGoogleAnalytics googleAnalytics;				//GoogleAnalytics
	public string contentDescription = "SampleScreen";			//スクリーン名
	public string eventCategory = "eventCategory";				//カテゴリ名
	public string eventLabel = "eventLabel";					//ラベル名
	public string eventAction = "eventAction";					//アクション名
	public int eventValue = 1234;


	void Awake()
	{
		if(googleAnalytics == null)										//アタッチされていなかったら
		{
			googleAnalytics = FindObjectOfType<CGoogleAnalytics>();		//探索する
		}
	}
	
	void Start ()
	{
		googleAnalytics.analytics.TrackSession(true);													//セッション情報を送信
		googleAnalytics.analytics.TrackAppview(contentDescription);										//Screen名を送信
		googleAnalytics.analytics.TrackEvent(eventCategory, eventLabel, eventAction, eventValue);		//Event情報を送信
	}
	//スリープから復帰→ゲーム開始
	void OnApplicationPause(bool pause)
	{
		// A true pause ends the session; a resume repeats the Start sequence as a fresh session.
		if(pause == true)																					//ゲーム一時停止中
		{
			googleAnalytics.analytics.TrackSession(false);													//セッションを終了
		}
		else
		{
			googleAnalytics.analytics.TrackSession(true);													//セッション情報を送信
			googleAnalytics.analytics.TrackAppview(contentDescription);										//Screen名を送信
			googleAnalytics.analytics.TrackEvent(eventCategory, eventLabel, eventAction, eventValue);		//Event情報を送信
		}
	}
	void OnApplicationQuit ()
	{
		googleAnalytics.analytics.TrackSession(false);														//セッションを終了
	}
}
