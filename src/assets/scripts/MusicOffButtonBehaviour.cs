/*
 * When clicked, plays the knock sound and tells the game controller to turn music back on, which
 * also swaps the buttons.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicOffButtonBehaviour : MonoBehaviour {

	public GameObject radio;
	public GameObject gameController;

	public MusicOffButtonBehaviour () {
	}

	public virtual void Clicked () {
		radio.SendMessage ("KnockOnWood");
		gameController.SendMessage ("MusicOn");
	}
}
