/*
 * When clicked, tells the game controller to start a round through InitGame and plays the knock
 * sound.
 */
using System;
using UnityEngine;

[Serializable]
public class playButtonScript : MonoBehaviour {

	public GameObject radio;
	public GameObject gameController;
	public playButtonScript () {
	}

	public virtual void Clicked () {
		gameController.SendMessage ("InitGame");
		radio.SendMessage ("KnockOnWood");
	}
}
