/*
 * Handles a click on a bonus object. It reports the click to the game controller, which counts it
 * for analytics. If the shield is already up, the player gets five points; otherwise the shield is
 * switched on. Either way a matching floating text is shown, then the object removes itself.
 */
using System;
using UnityEngine;

[Serializable]
public class BombBonusBehaviour : MonoBehaviour {

	public BombBonusBehaviour () {
	}

	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual void Clicked () {
		GameObject gameController = GameObject.Find ("GameController");
		gameController.SendMessage ("BonusObjectClicked");

		// The floating text is spawned as a separate object before Destroy, so it stays visible
		// after this object is gone.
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
