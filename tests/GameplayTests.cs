using UnityEngine;
using Xunit;

public class GameplayTests : HostTest
{
	[Fact]
	public void DragAndReleaseThrowsTheBallOnce()
	{
		// The drag of (3, 4) has length 5, so with a throw force of 1 the velocity is 5; the
		// second throw must be ignored.
		Run("level 1", "throw 3 4", "throw 5 5");

		Assert.True(Game.IsForceApplied);
		Assert.Equal(1, Game.BallThrown);
		Assert.Equal(5f, BallInPlay.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
	}

	[Fact]
	public void HitScoresShowsTheScoreAndPlaysItsSoundBySpeed()
	{
		string output = Run("level 1", "hit Bird 20");

		Assert.Equal(25, Game.Score);
		Assert.Contains("text ScorePopup: +25", output);
		// The ball has not moved, so popup and effect appear at the start position.
		Assert.Contains("+ ScorePopup (-6.0, 1.0, 0.0)", output);
		Assert.Contains("sound BirdHit 0.5", output);
		Assert.Contains("+ HitEffect (-6.0, 1.0, 0.0)", output);
		Assert.Contains("text ScoreText: 25", output);
	}

	[Fact]
	public void GroundBoundariesPumpkinAndUnknownNamesFollowTheirOwnRules()
	{
		Run("level 1", "wait 1");
		// A slow landing gives no output at all; at speed 80 it scores _iLand, 2.
		Assert.Equal(string.Empty, Run("hit Base3 8.8"));

		string output = Run("hit Base3 80");
		Assert.Equal(2, Game.Score);
		Assert.Contains("sound GroundHit 1", output);

		// Boundaries make a sound and an effect but score nothing.
		output = Run("hit RightBoundry 20");
		Assert.Equal(2, Game.Score);
		Assert.Contains("sound GroundHit 0.5", output);
		Assert.Contains("+ HitEffect", output);

		Assert.Contains("sound PumpkinHit 1", Run("hit Pumpkin 4"));
		Assert.Equal(17, Game.Score);

		// Background has a collider but gives neither points nor output.
		Assert.Equal(string.Empty, Run("hit Background 30"));
		Assert.Equal(17, Game.Score);
	}

	[Theory]
	[InlineData("AeroPlane", 20, 4, "Terrorist")]
	[InlineData("Bird", 20, 5, "Blue cross")]
	[InlineData("Balloon2", 50, 7, "Balloon Blaster")]
	[InlineData("Moon", 50, 8, "Moon Hitter")]
	[InlineData("LightPost", 100, 6, "Total Damage")]
	public void EveryNthHitSendsItsAchievementAndSetsItsFlag(string pStrName, int piEvery, int piAchievement, string pStrFlag)
	{
		Run("level 1");
		string strAchievement = "platform Send_Achievement " + piAchievement;
		// The count goes on across balls, so first reach the next achievement.
		int iHits = 1;
		while (Count(Run("hit " + pStrName + " 10"), strAchievement) == 0)
		{
			iHits++;
		}
		Assert.InRange(iHits, 1, piEvery);
		Assert.Equal(1, Stored(pStrFlag));

		// After an achievement, the next piEvery - 1 hits send nothing and the one after sends it
		// again.
		for (int i = 1; i < piEvery; i++)
		{
			Assert.Equal(0, Count(Run("hit " + pStrName + " 10"), strAchievement));
		}
		Assert.Equal(1, Count(Run("hit " + pStrName + " 10"), strAchievement));
	}

	[Fact]
	public void PassingTheThreeEdgesInOrderScoresTheGoalOnce()
	{
		Run("level 1", "enter EdgeCollider1", "enter EdgeCollider2");
		string output = Run("enter EdgeCollider3");

		Assert.Equal(100, Game.Score);
		Assert.Equal(1, Game.GoalDone);
		Assert.Contains("sound BallThroughPostStand 1", output);
		Assert.Contains("+ GoalEffect", output);
		Assert.Contains("text ScoreText: 100", output);

		// A second pass by the same ball does not score another goal.
		Run("enter EdgeCollider1", "enter EdgeCollider2", "enter EdgeCollider3");
		Assert.Equal(1, Game.GoalDone);
	}

	[Fact]
	public void EdgesOutOfOrderDoNotCount()
	{
		// 1 followed by 3 skips 2, so no goal; the 1 entered earlier still counts for the 2 and 3
		// that follow.
		Run("level 1", "enter EdgeCollider2", "enter EdgeCollider3", "enter EdgeCollider1", "enter EdgeCollider3");
		Assert.Equal(0, Game.GoalDone);

		Run("enter EdgeCollider2", "enter EdgeCollider3");
		Assert.Equal(1, Game.GoalDone);
	}

	[Fact]
	public void GoldenBallIsCollectedAndAddedToTheStoredTotal()
	{
		string output = Run("level 1", "enter GoldenBall", "enter GoldenBall");

		Assert.Equal(2, Count(output, "sound GoldenBall 1"));
		Assert.True(Game.GoldenBallCollected);
		Assert.Equal(2, Game.GoldenBall);
		Assert.Equal(2, DataHandler.GetGoldenBallCollected());
	}

	[Fact]
	public void IndicatorFollowsAHighBallAndGoesWhenItComesDown()
	{
		Run("level 1");
		// The indicator shows at y 10, the _fBallHeight, sits at y 9, the _fIndicator, under the
		// ball's x, and goes at y 9.
		Assert.Contains("+ Indicator (2.0, 9.0, 0.0)", Run("move 2 10"));
		Assert.Contains("~ Indicator (5.0, 9.0, 0.0)", Run("move 5 14"));
		Assert.Contains("- Indicator", Run("move 5 9"));
	}

	[Fact]
	public void ThrownBallAtRestGivesTheNextBall()
	{
		Run("level 1", "throw 1 1");
		string output = Run("stay Base1 3");

		Assert.Contains("- Ball", output);
		Assert.Contains("+ Ball (-6.0, 1.0, 0.0)", output);
		Assert.False(Game.IsForceApplied);
		Assert.False(Game.IsLevelCompleted);
	}

	[Fact]
	public void BallStaysAliveUnthrownFastOrOnTheRimAndEdges()
	{
		// Speed 3 at rest gives the next ball; 3.1, and touching before the throw, do not.
		Run("level 1", "stay Base1 1", "throw 1 1", "stay Base1 3.1");
		foreach (string strName in new string[] { "FrontCollider", "BackCollider", "LeftEdge", "RightEdge" })
		{
			Run("stay " + strName + " 0");
		}
		Assert.Equal(1, Game.BallThrown);
		Assert.NotNull(BallInPlay);
		Assert.True(Game.IsForceApplied);
	}

	[Fact]
	public void ReachingTheTargetCompletesAndStoresTheLevelWithNoNextBall()
	{
		Run("level 1", "throw 1 1", "enter EdgeCollider1", "enter EdgeCollider2", "enter EdgeCollider3");
		string output = Run("stay Base1 0");

		Assert.Contains("level 1 completed", output);
		Assert.True(Game.IsLevelCompleted);
		Assert.Equal(1, Stored("LevelCompleted"));
		Assert.Null(BallInPlay);
	}

	[Fact]
	public void NoBallFollowsTheLastOne()
	{
		Run("level 2");
		// Level 2 has three balls: after two, a third is still given.
		for (int i = 1; i < 3; i++)
		{
			Run("throw 1 1", "stay Base1 0");
		}
		Assert.NotNull(BallInPlay);

		Assert.Contains("level 2 failed", Run("throw 1 1", "stay Base1 0"));
		Assert.Null(BallInPlay);
		Assert.Equal(-1, Stored("LevelCompleted"));
	}

	[Fact]
	public void LevelEditorCallsSwitchModesFlipAndRestore()
	{
		Run("level 1");
		IObject oObject = BallInPlay;
		Rigidbody2D oBody = BallInPlay.GetComponent<Rigidbody2D>();
		Collider2D oCollider = BallInPlay.GetComponent<Collider2D>();

		oObject.SwitchToEditMode();
		Assert.Null(oCollider.sharedMaterial);
		Assert.Equal(10f, oBody.drag);
		Assert.True(oBody.isKinematic);
		Assert.DoesNotContain("Indicator", Run("move 0 12"));
		oObject.OnUnSelect();
		Assert.False(oBody.isKinematic);

		oObject.SwitchToPlayMode();
		Assert.Equal("Bouncy", oCollider.sharedMaterial.name);
		Assert.Equal(0.2f, oBody.drag);
		Assert.Equal(0.05f, oBody.angularDrag);

		oObject.FlipObject();
		Assert.Equal(-1f, BallInPlay.transform.localScale.x);
		oObject.FlipObject();
		Assert.Equal(1f, BallInPlay.transform.localScale.x);
	}
}
