/*
 * Checks the analytics hits written to the log by the Menu and Sample scenes and by a manual
 * Connect. Menu's session ends on pause and on quit and opens again on resume. Sample sends one
 * whole session, and a second Connect keeps the first tracker.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	static string[] Hits(string log)
	{
		// The prefix is 40 characters long, so Substring(40) leaves just the hit, e.g. "session
		// start".
		return log.Split('\n').Where(line => line.StartsWith("Analytics UA-00000000-1 TiltMaze 0.0.1: ")).Select(line => line.Substring(40).TrimEnd()).ToArray();
	}

	[Fact]
	public void MenuSessionEndsOnPauseAndQuitAndOpensAgainOnResume()
	{
		World.Load("Menu");
		string[] opened = { "session start", "screen Menu", "event eventCategory eventLabel eventAction 1234" };
		// The pause ends the first session, the resume opens a second, and the quit ends it.
		string[] expected = opened.Append("session end").Concat(opened).Append("session end").ToArray();
		Assert.Equal(expected, Hits(World.Capture("wait 0.02", "pause", "resume", "quit")));
	}

	[Fact]
	public void WithoutAutoConnectNothingUntilConnectWhichKeepsTheFirstTracker()
	{
		World.Build(() => { });
		CGoogleAnalytics analytics = new GameObject("GoogleAnalytics").AddComponent<CGoogleAnalytics>();
		analytics.autoConnect = false;
		Assert.Null(analytics.analytics);
		analytics.Connect();
		GoogleAnalyticsForApps first = analytics.analytics;
		Assert.NotNull(first);
		analytics.profileId = "other";
		analytics.Connect();
		Assert.Same(first, analytics.analytics);
	}

	[Fact]
	public void SampleSendsOneWholeSession()
	{
		World.Load("Sample");
		string[] expected = { "session start", "screen SampleScreen", "event eventCategory eventLabel eventAction 1234", "session end" };
		Assert.Equal(expected, Hits(World.Capture("wait 0.02")));
	}
}
