/*
 * Moves a bonus object rightward by velocity units each frame and destroys it at x = 200. A click
 * reports the bonus click and then grants five points if the shield is already up, or turns the
 * shield on if not. A floating text shows which reward was given, and the object then removes
 * itself.
 */
using System;
using UnityEngine;

[Serializable]
public class ShieldBonusBehaviour : MonoBehaviour {

	public double velocity;

	public ShieldBonusBehaviour () {
	}

	public virtual void Update () {
		Vector3 v3 = gameObject.transform.position;
		v3.x = (float)(v3.x + velocity);
		gameObject.transform.position = v3;

		// GameSession spawns the object at x = -15, so it crosses the screen before reaching this
		// limit.
		if (gameObject.transform.position.x >= 200) {
			Destroy (gameObject);
		}
	}

	public virtual void Clicked () {
		GameObject gameController = GameObject.Find ("GameController");
		gameController.SendMessage ("BonusObjectClicked");

		if ((gameController.GetComponent (typeof(GameSession)) as GameSession).ShieldIsOn ()) {
			(gameObject.GetComponent (typeof(HitMessage)) as HitMessage).playHitMessage ("+5");
			gameController.SendMessage ("AddPoints", 5);
		} else {
			(gameObject.GetComponent (typeof(HitMessage)) as HitMessage).playHitMessage ("+Shield");
			(gameController.GetComponent (typeof(GameSession)) as GameSession).SetShield (true);
		}

		Destroy (gameObject);
	}
}
