/*
 * Drives Game through the same text commands as Main and checks each command's printed screen and
 * the live scene. Each test gets a new GameTests, whose constructor points PlayerPrefs at a fresh
 * temp file and reloads the scene, so every test starts at the menu with no stored scores. Keep
 * stands in for a player: it taps the lowest bubble and otherwise runs frames until a condition
 * holds. Frames are a fixed 1/60 s in the stub, so frame counts below read as seconds: 600 frames
 * are ten seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	public GameTests () {
		// GetTempFileName creates an empty file, so prefs start empty and don't carry over what
		// another test saved.
		PlayerPrefs.path = Path.GetTempFileName ();
		Game.Load ();
	}

	static string Do (string line) {
		StringWriter output = new StringWriter ();
		// SetOut stays in force after Do returns, so output from direct Engine calls in Keep also
		// goes to this writer; only what Game.Do prints is returned.
		Console.SetOut (output);
		Game.Do (line);
		return output.ToString ();
	}

	static string Tap (GameObject o) {
		// The stub's OverlapPoint hits a collider whose center is within half its x scale, so
		// tapping an object's own position hits it unless another collider covers that point.
		return Do ("click " + o.transform.position.x + " " + o.transform.position.y);
	}

	static GameObject[] Bubbles () {
		return GameObject.FindGameObjectsWithTag ("Bubble");
	}

	static int Score () {
		return int.Parse ((GameObject.Find ("ScoreText").GetComponent (typeof(TextMesh)) as TextMesh).text);
	}

	// Plays as a player would, tapping the lowest bubble once it is below 60, until done.
	static void Keep (Func<bool> done) {
		// done is checked before every frame, including the first; the 50000 cap fails a test
		// whose condition never comes true instead of looping forever.
		for (int frame = 0; !done (); frame++) {
			Assert.True (frame < 50000);
			GameObject lowest = Bubbles ().OrderBy (b => b.transform.position.y).FirstOrDefault ();
			// The tag check skips a tap when the bonus or another collider covers the lowest
			// bubble.
			if (lowest != null && lowest.transform.position.y < 60 && Physics2D.OverlapPoint (lowest.transform.position).gameObject.tag == "Bubble")
				Engine.Tap (lowest.transform.position.x, lowest.transform.position.y);
			else
				Engine.Frame ();
		}
	}

	[Fact]
	public void StartShowsTheMenuWithTheStoredHighScore () {
		File.WriteAllText (PlayerPrefs.path, "highScore=7");
		// Reloading drops the cached prefs, so the file just written is read.
		Game.Load ();
		string screen = Do ("wait 0");
		foreach (string shown in new[] { "StartScreen", "\"HighScore: 7\"", "PlayButton", "HelpButton", "MusicOnButton", "Shield at 31 10 size 62 alpha 0" })
			Assert.Contains (shown, screen);
		foreach (string hidden in new[] { "HelpMenu", "MusicOffButton", "NewText", "ShieldTimer" })
			Assert.DoesNotContain (hidden, screen);
	}

	[Fact]
	public void TapOnEmptySpaceChangesNothing () {
		// A click on empty space still runs a frame, yet the printed screen must match one where
		// no frame ran.
		Assert.Equal (Do ("wait 0"), Do ("click 2 2"));
	}

	[Fact]
	public void PlayHidesTheMenuAndStartsTheMusicAndTheBubbles () {
		// 31 50 is the PlayButton's center; its size 14 gives a tap radius of 7.
		string screen = Do ("click 31 50");
		Assert.Contains ("KnockOnWood plays", screen);
		Assert.Contains ("Main Camera plays", screen);
		Assert.Contains ("ScoreText at 5 95 size 1 \"0\"", screen);
		Assert.DoesNotContain ("PlayButton", screen);
		float y = Bubbles ()[0].transform.position.y;
		Do ("wait 3");
		Assert.True (Bubbles ()[0].transform.position.y < y);
	}

	[Fact]
	public void HelpShowsAndBackHidesTheHelpMenu () {
		string screen = Do ("click 15 30");
		Assert.Contains ("KnockOnWood plays", screen);
		Assert.Contains ("BackButton", screen);
		screen = Do ("click 31 15");
		Assert.Contains ("KnockOnWood plays", screen);
		Assert.DoesNotContain ("HelpMenu", screen);
	}

	[Fact]
	public void MusicButtonsTurnTheMusicOffAndOn () {
		string screen = Do ("click 47 30");
		Assert.Contains ("KnockOnWood plays", screen);
		Assert.Contains ("MusicOffButton", screen);
		Assert.DoesNotContain ("MusicOnButton", screen);
		Assert.DoesNotContain ("Main Camera plays", Do ("click 31 50"));
		// Reload to start again from the menu, then switch the music off and back on before
		// playing.
		Game.Load ();
		Do ("click 47 30");
		screen = Do ("click 47 30");
		Assert.Contains ("KnockOnWood plays", screen);
		Assert.Contains ("MusicOnButton", screen);
		Assert.Contains ("Main Camera plays", Do ("click 31 50"));
	}

	[Fact]
	public void EscapeQuits () {
		Assert.Contains ("quit", Do ("esc"));
		Assert.True (Engine.quit);
	}

	[Fact]
	public void BeatenHighScoreIsSavedAndShownAtTheNextStart () {
		Do ("click 31 50");
		Tap (Bubbles ()[0]);
		// Ten seconds let the remaining bubbles reach the bottom and end the game.
		string screen = Do ("wait 600");
		Assert.Contains ("NewText", screen);
		Assert.Contains ("\"HighScore: 1\"", screen);
		// Load clears the prefs cache, so the score shown after reloading comes from the saved
		// file.
		Game.Load ();
		Assert.Contains ("\"HighScore: 1\"", Do ("wait 0"));
	}

	[Fact]
	public void BubblesSpawnInPlaceAtMostTenAndMoreOftenAsTheGameGoesOn () {
		Do ("click 31 50");
		HashSet<GameObject> seen = new HashSet<GameObject> ();
		int[] spawns = new int[3];
		int frame = 0, most = 0, big = 0;
		Keep (() => {
			most = Math.Max (most, Bubbles ().Length);
			// seen.Add is true only the first time an object is seen, so each bubble is checked
			// and counted once.
			foreach (GameObject b in Bubbles ().Where (seen.Add)) {
				// frame runs 0 to 2999 here, so frame / 1000 sorts spawns into three
				// thousand-frame thirds.
				spawns[frame / 1000]++;
				Assert.InRange (b.transform.position.x, 10, 52);
				Assert.InRange (b.transform.position.y, 110, 140);
				Assert.Contains (b.transform.localScale.x, new[] { 9f, 14f });
				big += b.transform.localScale.x == 14 ? 1 : 0;
			}
			return ++frame == 3000;
		});
		Assert.Equal (10, most);
		Assert.True (spawns[2] > spawns[0]);
		// Between a tenth and a half of all spawned bubbles must be the big size 14.
		Assert.InRange (big, seen.Count / 10, seen.Count / 2);
	}

	[Fact]
	public void FallingBubbleSpeedsUpPopsAtTheBottomAndEndsTheGame () {
		Do ("click 31 50");
		GameObject bubble = Bubbles ()[0];
		float[] y = new float[3];
		for (int i = 0; i < 3; i++) {
			Do ("wait 2");
			y[i] = bubble.transform.position.y;
		}
		// Each sample is two frames apart, so a larger drop in the second interval shows the fall
		// speeding up.
		Assert.True (y[1] - y[2] > y[0] - y[1]);
		string screen = Do ("wait 300");
		foreach (string shown in new[] { "Main Camera stops", "analytics: score 0", "analytics: bonus spawns 0", "analytics: bonus clicks 0", "\"HighScore: 0\"", "PlayButton" })
			Assert.Contains (shown, screen);
		foreach (string hidden in new[] { "Bubble", "StartScreen", "NewText" })
			Assert.DoesNotContain (hidden, screen);
		Assert.Contains (Engine.Live (), o => o.name == "PopEffect" && o.transform.position.y < 10);
		// Another five seconds after the game ends must bring no new bubble.
		Assert.DoesNotContain ("Bubble", Do ("wait 300"));
	}

	[Fact]
	public void TappedBigBubbleShrinksAndFallsFromRestThenPopsWithAFadingMessage () {
		Do ("click 31 50");
		// Picks a bubble that OverlapPoint returns at its own center, so the tap hits it and not a
		// neighbour.
		Func<GameObject, bool> alone = b => Physics2D.OverlapPoint (b.transform.position).gameObject == b;
		Keep (() => Bubbles ().Any (b => b.transform.localScale.x == 14 && alone (b)));
		GameObject big = Bubbles ().First (b => b.transform.localScale.x == 14 && alone (b));
		int score = Score ();
		Assert.Contains ("BubblePop plays", Tap (big));
		Assert.Equal (score + 1, Score ());
		Assert.Equal (9, big.transform.localScale.x);
		float y = big.transform.position.y;
		Do ("wait 2");
		// Compared to three decimal places: the shrunken bubble falls 0.012 over its first two
		// frames.
		Assert.Equal (y - 0.012f, big.transform.position.y, 3);
		Vector3 p = big.transform.position;
		Assert.Contains ("\"+1\"", Tap (big));
		// The implicit bool turns false once the pop's Destroy has run at the end of that tap's
		// frame.
		Assert.False (big);
		Assert.Contains (Engine.Live (), o => o.name == "PopEffect" && o.transform.position.x == p.x);
		// Live keeps creation order, so the last HitText is the one this pop made.
		GameObject hit = Engine.Live ().Last (o => o.name == "HitText");
		Do ("wait 59");
		// After 59 more frames the message has moved 5.8 to 6 units and faded to alpha 0.40 to
		// 0.42; one frame later it must be gone.
		Assert.InRange (Math.Sqrt (Math.Pow (hit.transform.position.x - p.x, 2) + Math.Pow (hit.transform.position.y - p.y, 2)), 5.8, 6);
		Assert.InRange (hit.renderer.material.color.a, 0.4, 0.42);
		Do ("wait 1");
		Assert.False (hit);
	}

	[Fact]
	public void BonusComesAtTwentyPointsAndCrossesTheScreen () {
		Do ("click 31 50");
		Keep (() => GameObject.Find ("Bonus"));
		GameObject bonus = GameObject.Find ("Bonus");
		Assert.True (Score () >= 20);
		Assert.Equal (-15, bonus.transform.position.x);
		Assert.InRange (bonus.transform.position.y, 25, 35);
		Keep (() => !bonus);
		// A destroyed object keeps its last transform, so its final x can still be read.
		Assert.Equal (200, bonus.transform.position.x);
	}

	[Fact]
	public void TappedBonusGivesAShieldThatSavesTheGameUntilItRunsOut () {
		Do ("click 31 50");
		Keep (() => GameObject.Find ("Bonus"));
		string screen = Tap (GameObject.Find ("Bonus"));
		Assert.Contains ("\"+Shield\"", screen);
		// The newline right after size 62 means no alpha suffix was printed, so the shield is
		// fully opaque.
		Assert.Contains ("Shield at 31 10 size 62\n", screen);
		Assert.Contains ("ShieldTimer at 31 4 size 1 \"9\"", screen);
		screen = Do ("wait 400");
		Assert.Contains ("ShieldTimer at 31 4 size 1 \"3\"", screen);
		// A bubble popped at the bottom during these 400 frames, yet no analytics line appears, so
		// the shield kept the game going.
		Assert.DoesNotContain ("analytics", screen);
		Assert.Contains (Engine.Live (), o => o.name == "PopEffect" && o.transform.position.y < 10);
		screen = Do ("wait 600");
		Assert.Contains ("Shield at 31 10 size 62 alpha 0", screen);
		Assert.DoesNotContain ("ShieldTimer", screen);
		// Once the shield runs out, the game ends and reports the one bonus spawned and the one
		// clicked.
		Assert.Contains ("analytics: bonus spawns 1", screen);
		Assert.Contains ("analytics: bonus clicks 1", screen);
	}

	[Fact]
	public void TappedBonusWhileShieldedGivesFivePoints () {
		Do ("click 31 50");
		bool shielded;
		int score;
		string screen;
		// Keep tapping bonuses until one appears while the shield from an earlier bonus is still
		// up; shielded and score are read before the tap.
		do {
			Keep (() => GameObject.Find ("Bonus"));
			shielded = GameObject.Find ("ShieldTimer");
			score = Score ();
			screen = Tap (GameObject.Find ("Bonus"));
		} while (!shielded);
		Assert.Contains ("\"+5\"", screen);
		Assert.Equal (score + 5, Score ());
	}
}
