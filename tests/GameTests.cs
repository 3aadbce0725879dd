using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {

	public GameTests () {
		PlayerPrefs.path = Path.GetTempFileName ();
		Game.Load ();
	}

	static string Do (string line) {
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Game.Do (line);
		return output.ToString ();
	}

	static string Tap (GameObject o) {
		return Do ("click " + o.transform.position.x + " " + o.transform.position.y);
	}

	static GameObject[] Bubbles () {
		return GameObject.FindGameObjectsWithTag ("Bubble");
	}

	[Fact]
	public void StartShowsTheMenuWithTheStoredHighScore () {
		File.WriteAllText (PlayerPrefs.path, "highScore=7");
		Game.Load ();
		string screen = Do ("wait 0");
		foreach (string shown in new[] { "StartScreen", "\"HighScore: 7\"", "PlayButton", "HelpButton", "MusicOnButton", "Shield at 31 10 size 62 alpha 0" })
			Assert.Contains (shown, screen);
		foreach (string hidden in new[] { "HelpMenu", "MusicOffButton", "NewText", "ShieldTimer" })
			Assert.DoesNotContain (hidden, screen);
	}

	[Fact]
	public void TapOnEmptySpaceChangesNothing () {
		Assert.Equal (Do ("wait 0"), Do ("click 2 2"));
	}

	[Fact]
	public void PlayHidesTheMenuAndStartsTheMusicAndTheBubbles () {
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
		string screen = Do ("wait 400");
		Assert.Contains ("NewText", screen);
		Assert.Contains ("\"HighScore: 1\"", screen);
		Game.Load ();
		Assert.Contains ("\"HighScore: 1\"", Do ("wait 0"));
	}
}
