/*
 * Drives the Game scene through host commands and checks how stages are laid out from their maps
 * and how tilt rolls the ball once the start logo is gone. It also checks touch sparkles, falling
 * off an edge, holes and reaching the goal, including the wrap from the last stage to Thankyou,
 * and the squashed layer springing back. Positions are compared as Vector3 strings with one
 * decimal place.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static string PlayerAt() { return Player.instance.transform.position.ToString(); }

	static GameObject[] Clones(string name)
	{
		// Only instantiated copies directly under Game count, which leaves out the original pieces
		// named without "(Clone)".
		return GameObject.all.Where(o => o.name == name + "(Clone)" && o.transform.parent == Game.instance.transform).ToArray();
	}

	[Fact]
	public void StageLaysOutItsMapAndShowsTheStartLogo()
	{
		World.Load("Game", 0);
		World.Do("wait 0.02");
		string map = StageData.data[0].map;
		Assert.Equal(map.Count(c => c == '*'), Clones("Wall").Length);
		// '*' cells make walls; 'a', 'b', 'c' and '.' cells make ground.
		Assert.Equal(map.Count(c => "abc.".Contains(c)), Clones("Ground").Length);
		Assert.Single(Clones("Goal"));
		Assert.Equal("(100.0, 0.0, -100.0)", PlayerAt());
		Assert.Equal("Stage0\n!!START!!", Game.instance.startLogoText.text);
		Assert.True(Game.instance.startLogo.activeSelf);
		World.Do("wait 3");
		Assert.False(Game.instance.startLogo.activeSelf);
	}

	[Fact]
	public void SpacesInTheMapLeaveTheirCellsEmpty()
	{
		World.Load("Game", 1);
		World.Do("wait 0.02");
		string map = StageData.data[1].map;
		int width = map.IndexOf('\n');
		string cells = map.Replace("\n", "");
		var filled = Enumerable.Range(0, cells.Length).Where(n => cells[n] != ' ');
		// Turns a position back into a map index: with width 10, a block at x 300, z -200 is
		// column 3, row 2, index 23.
		var placed = Clones("Ground").Concat(Clones("Wall")).Select(o => (int)o.transform.position.x / 100 - (int)o.transform.position.z / 100 * width);
		Assert.Equal(filled, placed.OrderBy(n => n));
	}

	[Fact]
	public void TiltRollsTheBallOnlyAfterTheStartAnimation()
	{
		World.Load("Game");
		// 0.9 s is 45 frames, still inside the start animation, so the ball has not moved.
		World.Do("tilt 0.5 -0.5", "wait 0.9");
		Assert.Equal("(100.0, 0.0, -100.0)", PlayerAt());
		World.Do("wait 0.3");
		Vector3 at = Player.instance.transform.position;
		Assert.True(at.x > 100 && at.z < -100);
		Vector3 turned = Player.instance.sphere.transform.eulerAngles;
		Assert.True(turned.x < 0 && turned.z < 0);
	}

	[Fact]
	public void TouchPlaysTheSparkleAtTheTouchPointUntilRelease()
	{
		World.Load("Game");
		World.Do("touch 300 -200", "wait 0.04");
		ParticleSystem particle = Player.instance.touchParticle;
		Assert.True(particle.isPlaying);
		// Screen point (300, -200) maps to world x 300, z -200 beneath the camera.
		Assert.Equal("(300.0, 999.9, -200.0)", particle.transform.position.ToString());
		World.Do("release", "wait 0.02");
		Assert.False(particle.isPlaying);
	}

	[Fact]
	public void BallRolledOffTheEdgeFallsAndComesBackToTheStart()
	{
		World.Load("Game");
		// After 1.2 s the ball can roll, and tilting toward -x for a second carries it off the
		// left edge.
		World.Do("wait 1.2", "tilt -0.5 0", "wait 1", "tilt 0 0");
		Assert.Equal("Fall", Player.instance.sprite.sprite.name);
		Assert.True(Player.instance.transform.position.x < -50);
		World.Do("wait 3");
		Assert.Equal("(100.0, 0.0, -100.0)", PlayerAt());
	}

	[Fact]
	public void HolePullsTheBallInAndTurnsItsColliderBackOnAfter()
	{
		World.Load("Game", 1);
		World.Do("wait 1.2", "tilt 0 -0.5", "wait 0.8", "tilt 0 0");
		// The hole at x 800 is the one the ball reaches by rolling down the map.
		SphereCollider hole = Clones("Hole").Single(o => o.transform.position.x == 800).GetComponent<SphereCollider>();
		Assert.False(hole.enabled);
		World.Do("wait 3");
		Assert.True(hole.enabled);
		Assert.Equal("(800.0, 0.0, -100.0)", PlayerAt());
	}

	[Fact]
	public void GoalRaisesTheStageAndLoadsTheNext()
	{
		World.Load("Game", 0);
		World.Do("wait 1.2", "tilt 0.5 -0.5", "wait 1", "tilt 0 0");
		// The stage index has advanced before the next load.
		Assert.Equal(1, Save.data.stageIndex);
		Assert.Equal("Clear", Player.instance.sprite.sprite.name);
		World.Do("wait 2.2");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("Stage1\n!!START!!", Game.instance.startLogoText.text);
	}

	[Fact]
	public void ClearingTheLastStageWrapsToZeroAndLoadsThankyou()
	{
		World.Load("Game", 10);
		World.Do("wait 1.2");
		// Stage 10 is the last; the ball is put next to its goal rather than steered there.
		Player.instance.transform.position = new Vector3(1500, 0, -500);
		World.Do("tilt 0.5 0", "wait 2.5");
		Assert.Equal(0, Save.data.stageIndex);
		Assert.Equal("Thankyou", Application.loadedLevelName);
		Assert.Equal("Clear", Player.instance.sprite.sprite.name);
	}

	[Fact]
	public void SquashedLayerSpringsBackToScaleOne()
	{
		World.Load("Game");
		// Rolling one way and then back squashes the layer; 50 frames of 0.02 s give it one second
		// to spring back.
		World.Do("wait 1.2", "tilt 0.5 0", "wait 0.1", "tilt -0.5 0", "wait 0.1", "tilt 0 0");
		Transform layer = Player.instance.punipuniLayer.transform;
		float least = 1;
		for (int frame = 0; frame < 50; frame++)
		{
			World.Do("wait 0.02");
			least = Math.Min(least, layer.localScale.x);
		}
		Assert.True(least < 0.9f);
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { layer.localScale.x, layer.localScale.y, layer.localScale.z });
	}
}
