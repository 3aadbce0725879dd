/*
 * When clicked, plays the knock sound on the radio and asks the game controller to close the help
 * panel.
 */
using System;
using UnityEngine;

[Serializable]
public class BackButtonBehaviour : MonoBehaviour {

	public GameObject radio;
	public GameObject gameController;

	public BackButtonBehaviour () {
	}

	public virtual void Clicked () {
		radio.SendMessage ("KnockOnWood");
		gameController.SendMessage ("HideHelpMenu");
	}
}
