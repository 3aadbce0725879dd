/*
 * Shows and hides the main menu and help panel, and switches which music button is visible. The
 * music choice is forwarded to GameSession on the same object. GameSession reads MenuIsActive to
 * hold back bonus spawns while the menu is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuScript : MonoBehaviour {

	public GameObject menu;
	public GameObject helpMenu;
	public GameObject musicOnButton;
	public GameObject musicOffButton;
	public GameObject newText;

	public TextMesh highScoreText;
	public GameObject startScreen;

	public MenuScript () {
	}

	public virtual void Start () {
		menu.active = true;
		helpMenu.active = false;
		musicOffButton.active = false;
	}

	public virtual void ShowMenu (object score, object isHighscore, object isEndGame) {
		// The start-screen art appears only when the menu is not shown at the end of a round, as
		// at startup.
		startScreen.renderer.enabled = !Boo.Lang.Runtime.RuntimeServices.ToBool (isEndGame);

		highScoreText.text = "HighScore:\n" + score.ToString ();
		// UnboxBoolean expects a boxed bool; GameSession always passes one.
		newText.renderer.enabled = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean (isHighscore);
		menu.active = true;
	}

	public virtual void ShowHelpMenu () {
		helpMenu.active = true;
	}

	public virtual void HideHelpMenu () {
		helpMenu.active = false;
	}

	/// <summary>
	/// Only one music button is active at a time. The visible button shows the current state, and
	/// clicking it sends the opposite command.
	/// </summary>
	public virtual void MusicOn () {
		musicOnButton.active = true;
		musicOffButton.active = false;
		(gameObject.GetComponent (typeof(GameSession)) as GameSession).MusicOn ();
	}

	public virtual void MusicOff () {
		musicOnButton.active = false;
		musicOffButton.active = true;
		(gameObject.GetComponent (typeof(GameSession)) as GameSession).MusicOff ();
	}

	public virtual void HideMenu () {
		menu.active = false;
	}

	public virtual bool MenuIsActive () {
		return menu.active;
	}
}
