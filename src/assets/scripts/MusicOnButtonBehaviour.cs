/*
 * When clicked, plays the knock sound and tells the game controller to turn music off, which also
 * swaps the buttons.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicOnButtonBehaviour : MonoBehaviour {

	public GameObject radio;
	public GameObject gameController;

	public MusicOnButtonBehaviour () {
	}

	public virtual void Clicked () {
		radio.SendMessage ("KnockOnWood");
		gameController.SendMessage ("MusicOff");
	}
}
