/*
 * Plays the knock sound for buttons and the pop sound for bubbles, each through its own
 * AudioSource.
 */
using System;
using UnityEngine;

[Serializable]
public class RadioBehaviour : MonoBehaviour {

	public AudioSource knockOnWood;
	public AudioSource bubblePop;

	public RadioBehaviour () {
	}

	public virtual void KnockOnWood () {
		knockOnWood.Play ();
	}

	public virtual void BubblePop () {
		bubblePop.Play ();
	}
}
