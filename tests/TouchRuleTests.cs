/*
 * Feeds raw touch phases to TouchManager and records the flick directions it reports to a receiver
 * registered as its flick object.
 */
using System;
using UnityEngine;
using Xunit;

public class TouchRuleTests : GameTest
{
	public class Receiver : MonoBehaviour, IFlickReceiver
	{
		public string Dirs = "";
		public void OnFlickReceive(GameObject obj, Vector2 startPos, Vector2 endPos, TouchManager.flickDir dir) { Dirs += dir + " "; }
	}

	readonly Receiver _r;

	public TouchRuleTests()
	{
		_r = new GameObject("r").AddComponent<Receiver>();
		TouchManager.sharedInstance.SetFlickObject(_r.gameObject);
	}

	// Began at 300 500, one move by (mx, my), ended at (ex, ey) from the start.
	void Gesture(float mx, float my, float ex, float ey)
	{
		// Invariant formatting keeps a dot as the decimal mark for the fractional coordinates of
		// the direction cases.
		Run("touch began 300 500", FormattableString.Invariant($"touch moved {300 + mx} {500 + my}"), FormattableString.Invariant($"touch ended {300 + ex} {500 + ey}"));
	}

	[Fact]
	public void FlickNeedsSpeedAndDistanceAboveTheThresholdsWhileEnabled()
	{
		TouchManager.sharedInstance.SetEnable(false);
		Gesture(50, 0, 100, 0);
		TouchManager.sharedInstance.SetEnable(true);
		Gesture(13, 0, 64, 0);
		Gesture(14, 0, 63, 0);
		Assert.Equal("", _r.Dirs);
		// A first move of 14 and an end 64 away both pass; 13 or 63 fails, so each threshold lies
		// between those values.
		Gesture(14, 0, 64, 0);
		Assert.Equal("right ", _r.Dirs);
	}

	[Theory]
	[InlineData(0, "right")]
	[InlineData(45, "rightup")]
	[InlineData(80, "up")]
	[InlineData(110, "up")]
	[InlineData(135, "leftup")]
	[InlineData(160, "left")]
	[InlineData(180, "left")]
	[InlineData(225, "leftdown")]
	[InlineData(270, "down")]
	[InlineData(315, "rightdown")]
	public void FlickDirectionFollowsTheSectors(double angle, string dir)
	{
		TouchManager.sharedInstance.SetEnable(true);
		// The points lie on radius 50 and 100 at the angle. Since 80 and 110 both read up and 160
		// reads left, up covers at least 80 to 110 degrees and left reaches down to 160.
		float x = (float)Math.Round(Math.Cos(angle * Math.PI / 180) * 50, 3), y = (float)Math.Round(Math.Sin(angle * Math.PI / 180) * 50, 3);
		Gesture(x, y, 2 * x, 2 * y);
		Assert.Equal(dir + " ", _r.Dirs);
	}
}
