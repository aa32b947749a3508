/*
 * Builds small scenes with a touch camera and checks how touches reach colliders, how the touch
 * button sends its messages and how a punch mark animates. Recorder components log each message
 * they receive, and the tests compare those logs with expected sequences or with the frame numbers
 * in which entries appeared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TouchTests
{
	/// <summary>
	/// The 10-unit height keeps the box at y 50 and the box at y 0 apart, and the tests rely on
	/// Upper being the nearer hit.
	/// </summary>
	static Recorder Box(string name, float y)
	{
		GameObject box = Scenes.Make(name, null, 0, y, 0);
		box.AddComponent<BoxCollider>().size = new Vector3(100, 10, 100);
		return box.AddComponent<Recorder>();
	}

	[Fact]
	public void TouchReachesTheNearestColliderOrEveryOneWithRaycastAll()
	{
		TouchCameraOld touch = null;
		Recorder upper = null, lower = null;
		World.Build(() =>
		{
			touch = Scenes.TouchCamera(100).gameObject.GetComponent<TouchCameraOld>();
			upper = Box("Upper", 50);
			lower = Box("Lower", 0);
		});
		World.Do("touch 0 0", "wait 0.04", "release", "wait 0.02");
		// Two held frames give Hover, Down, Press and then Hover, Press; the release frame gives
		// Hover, Up, seven entries in all.
		Assert.Equal(new[] { "Hover", "Down", "Press", "Hover", "Press", "Hover", "Up" }, upper.calls);
		Assert.Empty(lower.calls);
		// With raycastAllFlag set, the lower box is reached as well, and upper grows from 7 to 10
		// entries in the same frame.
		touch.raycastAllFlag = true;
		Assert.True(touch.raycastAllFlag);
		World.Do("touch 0 0", "wait 0.02");
		Assert.Equal(new[] { "Hover", "Down", "Press" }, lower.calls);
		Assert.Equal(10, upper.calls.Count);
		touch.raycastAllFlag = false;
		Assert.False(touch.raycastAllFlag);
	}

	// The frames, counted from the press, in which the button sent; the finger lifts before frame 51.
	static List<int> SendFrames(TouchMessage.SendTiming timing)
	{
		Recorder target = null;
		World.Build(() =>
		{
			Scenes.TouchCamera(100);
			target = Scenes.Make("Target", null, 500, 0, 0).AddComponent<Recorder>();
			Scenes.Button("Button", null, 0, 0, target.gameObject, "Ping", 1).sendTiming = timing;
		});
		List<int> frames = new List<int>();
		World.Do("touch 0 0");
		for (int frame = 1; frame <= 60; frame++)
		{
			// The release falls in frame 51, so the finger is held for frames 1 to 50, and frames
			// 52 to 60 catch any late send.
			World.Do(frame == 51 ? "release" : "", "wait 0.02");
			// Each entry added since the last frame is tagged with the current frame, so frames
			// stays aligned with calls.
			frames.AddRange(target.calls.Skip(frames.Count).Select(call => frame));
		}
		return frames;
	}

	[Fact]
	public void EachSendTimingSendsInItsFrames()
	{
		Assert.Equal(new[] { 51 }, SendFrames(TouchMessage.SendTiming.Up));
		Assert.Equal(new[] { 1 }, SendFrames(TouchMessage.SendTiming.Down));
		Assert.Equal(Enumerable.Range(1, 50), SendFrames(TouchMessage.SendTiming.Press));
		List<int> repeat = SendFrames(TouchMessage.SendTiming.Repeat);
		Assert.Equal(1, repeat[0]);
		Assert.Equal(4, repeat.Count);
		for (int i = 1; i < repeat.Count; i++)
		{
			// Gaps start at 0.3 s and shrink by 0.9 each time, within one frame: about 15, 13.5
			// and 12.15 frames put sends near frames 1, 16, 30 and 42, and the next would fall
			// after the release.
			Assert.InRange((repeat[i] - repeat[i - 1]) * 0.02, 0.3 * Math.Pow(0.9, i - 1) - 0.02, 0.3 * Math.Pow(0.9, i - 1) + 0.02);
		}
	}

	[Fact]
	public void SendWakesOrHidesItsTargets()
	{
		TouchMessage button = null;
		GameObject target = null;
		World.Build(() =>
		{
			Scenes.TouchCamera(100);
			target = Scenes.Make("Target", null, 500, 0, 0);
			target.SetActive(false);
			button = Scenes.Button("Button", null, 0, 0, target, "Ping", 1);
			button.sendTiming = TouchMessage.SendTiming.Down;
		});
		World.Do("touch 0 0", "wait 0.02", "release", "wait 0.02");
		Assert.True(target.activeSelf);
		button.callMethodTargetActivate = false;
		button.callMethodTargetHide = true;
		World.Do("touch 0 0", "wait 0.02");
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void SendPicksOneParameterPerEntryThenLoadsTheLevel()
	{
		Recorder target = null;
		World.Build(() =>
		{
			Scenes.TouchCamera(100);
			target = Scenes.Make("Target", null, 500, 0, 0).AddComponent<Recorder>();
			TouchMessage button = Scenes.Button("Button", null, 0, 0, null, "Ping", "skipped");
			// An object parameter wins over string and int, a non-empty string wins over int, and
			// an empty string falls through to the int.
			button.callMethodList.Add(new TouchMessage.CallMethod(target.gameObject, "Ping") { objectParam = new Sprite { name = "Mark" }, stringParam = "text", intParam = 7 });
			button.callMethodList.Add(new TouchMessage.CallMethod(target.gameObject, "Ping") { stringParam = "text", intParam = 7 });
			button.callMethodList.Add(new TouchMessage.CallMethod(target.gameObject, "Ping") { stringParam = "", intParam = 7 });
			button.loadLevelName = "Sample";
		});
		World.Do("touch 0 0", "wait 0.02", "release", "wait 0.02");
		Assert.Equal(new[] { "Ping Mark", "Ping text", "Ping 7" }, target.calls);
		Assert.Equal("Sample", Application.loadedLevelName);
	}

	[Fact]
	public void PunchMarkMirrorsGrowsAlongEaseInBackAndIsDestroyed()
	{
		PunchMark mark = null;
		World.Build(() => mark = Scenes.Make("Mark", null, 0, 0, 0).AddComponent<PunchMark>());
		World.Do("wait 0.02");
		mark.Init();
		float side = mark.transform.localScale.x;
		Assert.Equal(1, Math.Abs(side));
		World.Do("wait 0.1");
		// With t 0.5 and overshoot c, the ease gives 0.5 × 0.25 × (1.35079 − 1.70158) ≈ −0.0438,
		// so the scale is about 0.956 × side.
		float t = 0.5f, c = 1.70158f;
		Assert.Equal(side * (1 + 0.5f * t * t * ((c + 1) * t - c)), mark.transform.localScale.x, 4);
		World.Do("wait 0.1");
		Assert.DoesNotContain(mark.gameObject, GameObject.all);
	}
}
