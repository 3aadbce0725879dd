/*
 * When clicked, asks the game controller to open the help panel and plays the knock sound on the
 * radio.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpButtonBehaviour : MonoBehaviour {

	public GameObject radio;
	public GameObject gameController;

	public HelpButtonBehaviour () {
	}

	public virtual void Clicked () {
		gameController.SendMessage ("ShowHelpMenu");
		radio.SendMessage ("KnockOnWood");
	}
}
