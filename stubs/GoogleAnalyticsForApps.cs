// Stand-in for the GoogleAnalyticsForApps analytics client: the analytics service can't be had here,
// so each Track call writes the hit it would send as one log line.
using UnityEngine;

public class GoogleAnalyticsForApps
{
	string client;

	public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour owner)
	{
		client = profileId + " " + appName + " " + appVersion;
	}

	public void TrackSession(bool start)
	{
		Hit(start ? "session start" : "session end");
	}

	public void TrackAppview(string screenName)
	{
		Hit("screen " + screenName);
	}

	public void TrackEvent(string category, string label, string action, int value)
	{
		Hit("event " + category + " " + label + " " + action + " " + value);
	}

	void Hit(string hit)
	{
		Debug.Log("Analytics " + client + ": " + hit);
	}
}
