/*
 * Plays each job through Host.Run as typed commands, then checks the printed lines, object
 * positions and scales, and saved ints. The constructor zeroes High and MyScore and reloads the
 * menu before each test. Other PlayerPrefs keys, such as Started, carry over, since the engine and
 * its prefs live in statics. A game test calls Engine.Load itself, which clears the menu's objects
 * and routines. Each 0.02 s of wait is one Engine.Step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, played through the host's levels and commands.
public class JobTests {
	public JobTests() {
		PlayerPrefs.SetInt("High", 0);
		PlayerPrefs.SetInt("MyScore", 0);
		Host.Start();
	}

	// Feeds the commands to the host as typed, and returns what it printed.
	static string Play(string commands) {
		var printed = new StringWriter();
		var console = Console.Out;
		Console.SetOut(printed);
		try {
			Host.Run(new StringReader(commands));
		} finally {
			Console.SetOut(console);
		}
		// Run catches a failing command and prints cannot do, so this turns any such line into a
		// test failure.
		Assert.DoesNotContain("cannot do", printed.ToString());
		return printed.ToString();
	}

	static Vector3 At(string name) => GameObject.Find(name).transform.position;
	static Vector3 Scale(string name) => GameObject.Find(name).transform.localScale;
	/// <summary>
	/// Clones share the name obstacle(Clone) or menuObstacle(Clone), so All gathers every match,
	/// where At and Scale read only the first.
	/// </summary>
	static GameObject[] All(string name) => Engine.objects.Where(o => o.name == name).ToArray();
	static PlayerControl Player => GameObject.Find("player").GetComponent<PlayerControl>();

	[Fact]
	public void CameraStopsAtTheTwoHeights() {
		PlayerPrefs.SetInt("Started", 1);
		Play("key i\nwait 2.5");
		Assert.Equal(0, PlayerPrefs.GetInt("Started"));
		Assert.Equal(new Vector3(0, 10, -10), At("MainCamera"));
		Play("key k\nwait 1");
		// 4.9 is 10 less 0.1 a frame for 51 frames: the key frame plus the 50 of wait 1.
		Assert.Equal(4.9f, At("MainCamera").y, 3);
		Play("wait 1.5");
		Assert.Equal(new Vector3(0, 0, -10), At("MainCamera"));
	}

	[Fact]
	public void PlaySlidesTheCubeThenLoadsTheGame() {
		// The release over the camera's own point aims at (0, 0), which is 2 above playCube and
		// outside its 0.5 half height, so the cube stays put.
		Play("up MainCamera\nwait 0.2");
		Assert.Equal(0, At("playCube").x);
		Play("up playCube\nwait 0.2");
		// Eleven frames after the release on the cube, it has reached x 5 and the menu is still
		// loaded; the game loads within the next 15 frames.
		Assert.Equal(5, At("playCube").x);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Contains("level game loaded", Play("wait 0.3"));
		Assert.NotNull(GameObject.Find("player"));
	}

	[Fact]
	public void MenuObstaclesFallFromOneSecondAndGoBelowTheFloor() {
		// 49 frames, time 0.98 s, is short of the spawner's one-second delay; the next two frames
		// bring the first clone.
		Play("wait 0.98");
		Assert.Empty(All("menuObstacle(Clone)"));
		Play("wait 0.04");
		var first = GameObject.Find("menuObstacle(Clone)").transform;
		Assert.InRange(first.position.x, -8, 7);
		Assert.InRange(first.position.y, 10, 19);
		Assert.Equal(MathF.Round(first.position.x), first.position.x);
		Assert.InRange(first.localScale.x, 1, 4);
		Assert.Equal(MathF.Round(first.localScale.x), first.localScale.x);
		Assert.Equal(new Vector3(first.localScale.x, first.localScale.x, first.localScale.x), first.localScale);
		Play("wait 1");
		Assert.Equal(2, All("menuObstacle(Clone)").Length);
		// A clone moved to y -6 is gone after one frame, which leaves only the other.
		Play("move menuObstacle(Clone) 0 -6\nwait 0.02");
		Assert.Single(All("menuObstacle(Clone)"));
	}

	[Fact]
	public void DiscoRescalesTheThreeObjectsEveryTenthOfASecond() {
		// Four frames leave the scales at 1; the fifth, at 0.1 s, sets each to (s, s, 1) with s
		// from 1 to 4.
		Play("wait 0.08");
		Assert.Equal(new Vector3(1, 1, 1), Scale("disco1"));
		Play("wait 0.02");
		var before = new[] { "disco1", "disco2", "disco3" }.Select(Scale).ToArray();
		foreach (var scale in before) {
			Assert.InRange(scale.x, 1, 4);
			Assert.Equal(new Vector3(scale.x, scale.x, 1), scale);
			Assert.NotEqual(1, scale.x);
		}
		Play("wait 0.1");
		Assert.NotEqual(before[0], Scale("disco1"));
	}

	[Fact]
	public void ObstaclesSpawnLowForTenSecondsThenHigherAndLarger() {
		Engine.Load("game");
		// 500 frames with a clone every 2 s give 5; they stay where they spawned, since the engine
		// never integrates velocity.
		Play("wait 10");
		var early = All("obstacle(Clone)");
		Assert.Equal(5, early.Length);
		foreach (var o in early) {
			var body = o.GetComponent<Rigidbody>();
			Assert.Equal(new Vector3(17, 0, 0), o.transform.position);
			Assert.InRange(body.mass, 10, 29);
			Assert.Equal(MathF.Round(body.mass), body.mass);
			// AddForce in Force mode adds force × 0.02 / mass to velocity, so this recovers the
			// force: mass 20 and force -2000 give velocity -2, and -2 × 20 / 0.02 is -2000 again.
			// The half-unit margin absorbs float rounding.
			Assert.InRange(body.velocity.x * body.mass / Time.deltaTime, -3000.5f, -999.5f);
			Assert.InRange(o.transform.localScale.x, 1, 3);
			Assert.False(o.GetComponent<ObstacleRandomizer>().maxRandomRangeActivator);
		}
		Play("wait 20");
		var late = All("obstacle(Clone)").Except(early).ToArray();
		Assert.Equal(10, late.Length);
		foreach (var o in late) {
			Assert.InRange(o.transform.position.y, 0, 3);
			Assert.InRange(o.transform.localScale.x, 1, 4.5f);
			Assert.True(o.GetComponent<ObstacleRandomizer>().maxRandomRangeActivator);
		}
		Assert.Contains(late, o => o.transform.position.y != 0);
	}

	[Fact]
	public void JumpOnlyFromTheGroundButTheButtonAlwaysSquashes() {
		Engine.Load("game");
		// Five frames in, the player has touched nothing, so the press squashes the button to y
		// 2.5 but gives no jump.
		string printed = Play("wait 0.1\ndown jumpCube");
		Assert.Equal(2.5f, Scale("jumpCube").y);
		Assert.Equal(0, Player.GetComponent<Rigidbody>().velocity.y);
		Assert.DoesNotContain("jumpSound plays", printed);
		Play("wait 0.38");
		Assert.Equal(2.5f, Scale("jumpCube").y);
		Play("wait 0.02");
		Assert.Equal(3, Scale("jumpCube").y);

		// After touch, the player has had OnCollisionEnter and OnCollisionStay with ground, and
		// the impulse (0, 8, 0) on mass 1 sets velocity to exactly 8 upward.
		Assert.Contains("jumpSound plays", Play("touch player ground\ndown jumpCube"));
		Assert.Equal(new Vector3(0, 8, 0), Player.GetComponent<Rigidbody>().velocity);
		Play("up jumpCube");
		Assert.Equal(3, Scale("jumpCube").y);

		Assert.DoesNotContain("jumpSound plays", Play("leave player ground\ndown jumpCube"));
		Assert.Equal(8, Player.GetComponent<Rigidbody>().velocity.y);
	}

	[Fact]
	public void PassedObstacleScoresUntilGameOver() {
		Engine.Load("game");
		Play("wait 1.02");
		string printed = Play("leave obstacle(Clone) CompleteOne\nwait 1");
		Assert.Contains("reachSound plays", printed);
		Assert.Contains("scoreText shows: 1", printed);
		Assert.Empty(All("obstacle(Clone)"));
		Assert.InRange(At("sideEffect").x, 0, 14);
		Play("wait 0.6");
		Assert.Equal(new Vector3(-18, -3.5f, -6), At("sideEffect"));

		Play("wait 1\ntouch obstacle(Clone) player");
		printed = Play("leave obstacle(Clone) CompleteOne");
		Assert.DoesNotContain("reachSound plays", printed);
		Assert.DoesNotContain("scoreText shows", printed);
		Assert.Equal(1, Player.score);
		Assert.Equal(-18, At("sideEffect").x);
	}

	[Fact]
	public void FallingEndsTheGameAndShowsTheScores() {
		PlayerPrefs.SetInt("High", 5);
		Engine.Load("game");
		Play("wait 1.02\nleave obstacle(Clone) CompleteOne");
		// y -2.9 is not yet a fall and y -4 is; at game over the High of 5 is kept over the score
		// of 1.
		string printed = Play("move player -5 -2.9\nwait 0.1");
		Assert.DoesNotContain("Score:", printed);
		printed = Play("move player -5 -4\nwait 1.9");
		Assert.Contains("scoreOver shows: Score: 1", printed);
		Assert.Contains("highOver shows: High Score: 5", printed);
		Assert.Equal(1, PlayerPrefs.GetInt("MyScore"));
		Assert.Equal(5, PlayerPrefs.GetInt("High"));
		Assert.True(GameObject.Find("tutorial").GetComponent<Tutorial>().over);
		Assert.Equal(new Vector3(0, 2, 0), At("gameOverText"));
		Assert.Equal(new Vector3(0, 0, -10), At("MainCamera"));
		Assert.DoesNotContain("ssOpt animation plays", printed);
		Assert.Contains("ssOpt animation plays", Play("wait 1.2"));
		Assert.InRange(At("MainCamera").x, -29, -1);
		Play("wait 2");
		Assert.Equal(new Vector3(-30, 0, -10), At("MainCamera"));
	}

	[Fact]
	public void RetryStartsAgainAndKeepsTheHighScoreOnlyWhenBeaten() {
		Engine.Load("game");
		// The score of 1 beats the High of 0 set in the constructor, so High becomes 1 at game
		// over.
		Play("wait 1.02\nleave obstacle(Clone) CompleteOne\nwait 2\ntouch obstacle(Clone) player");
		Assert.Equal(1, PlayerPrefs.GetInt("High"));
		Assert.Contains("level game loaded", Play("wait 4\nup retryCube"));
		Play("wait 0.02");
		Assert.Equal(0, Player.score);
		Assert.Equal(1, Player.highscore);
		Assert.Contains("highOver shows: High Score: 1", Play("move player -5 -4\nwait 0.02"));
		Assert.Equal(0, PlayerPrefs.GetInt("MyScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("High"));
	}

	[Fact]
	public void ShareSendsTheLastScoreToEachService() {
		PlayerPrefs.SetInt("High", 5);
		Engine.Load("game");
		Play("wait 1.02\nleave obstacle(Clone) CompleteOne\nmove player -5 -4\nwait 3\ndown facebookShare");
		Assert.Equal(new Vector3(0.8f, 0.8f, 1), Scale("facebookShare"));
		Assert.Contains("open https://www.facebook.com/sharer/sharer.php?quote=I%20scored%201%20", Play("up facebookShare"));
		Assert.Equal(new Vector3(1, 1, 1), Scale("facebookShare"));
		Play("down tweetShare");
		Assert.Equal(new Vector3(0.8f, 0.8f, 1), Scale("tweetShare"));
		Assert.Contains("open https://twitter.com/intent/tweet?text=I%20scored%201%20", Play("up tweetShare"));
	}

	[Fact]
	public void AdAndAnalyticsOnceAGame() {
		Engine.Load("game");
		string printed = Play("wait 1.02\ntouch obstacle(Clone) player\ntouch obstacle(Clone) player\nmove player -5 -4\nwait 0.1");
		// Two touches and a fall still give one ad line and one analytics line; Assert.Single with
		// a value counts the lines equal to it.
		Assert.Single(printed.Split('\n'), "ad service: interstitial ad shown");
		Assert.Single(printed.Split('\n'), "analytics service: event gameOver sent");
		Assert.Contains("ad service: interstitial ad shown", Play("up retryCube\nmove player -5 -4\nwait 0.1"));
	}

	[Fact]
	public void CreditsAndBack() {
		Engine.Load("game");
		Play("up credits\nwait 4");
		Assert.Equal(new Vector3(-30, -20, -10), At("MainCamera"));
		Play("up backCube\nwait 2.1");
		Assert.Equal(new Vector3(-30, 0, -10), At("MainCamera"));
	}

	[Fact]
	public void TutorialShowsForFourSecondsThenLeaves() {
		Engine.Load("game");
		Play("wait 3.9");
		// For 3.9 s the tutorial and pointer hold these positions, away from where Game built them
		// at (0, 8) and (2, -8).
		Assert.Equal(new Vector3(0, 2, 0), At("tutorial"));
		Assert.Equal(new Vector3(2, -3.5f, 0), At("pointer"));
		Play("wait 0.2");
		Assert.InRange(At("tutorial").x, 0.1f, 1);
		Assert.InRange(At("pointer").x, 2.1f, 3);
		Play("wait 5");
		Assert.Equal(new Vector3(20, 2, 0), At("tutorial"));
		Assert.Equal(new Vector3(20, -3.5f, 0), At("pointer"));
	}

	[Fact]
	public void GameOverSendsTheTutorialOffFast() {
		Engine.Load("game");
		Play("wait 1\nmove player -5 -4\nwait 0.5");
		// After game over the tutorial is at x 9 to 11 within 0.5 s and at 20 a second later,
		// while the pointer stays where it was.
		Assert.InRange(At("tutorial").x, 9, 11);
		var pointer = At("pointer");
		Play("wait 1");
		Assert.Equal(pointer, At("pointer"));
		Assert.Equal(20, At("tutorial").x);
	}

	[Fact]
	public void QuoteShownAtStart() {
		Engine.Load("game");
		string printed = Play("wait 0.02");
		string quote = GameObject.Find("quoteText").GetComponent<TextMesh>().text;
		Assert.Contains(quote, Player.quotes);
		Assert.Contains("quoteText shows: " + quote, printed);
	}
}
