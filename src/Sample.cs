/*
 * Sends a session start, a screen view, one event and the session end, all from Start.
 */
using UnityEngine;

public class Sample : MonoBehaviour {
	public CGoogleAnalytics ga;

	void Start ()
	{
		ga.analytics.TrackSession(true);
		ga.analytics.TrackAppview("SampleScreen");
		ga.analytics.TrackEvent("eventCategory", "eventLabel", "eventAction", 1234);
		ga.analytics.TrackSession(false);
	}

	void Update ()
	{
		
	}
}
