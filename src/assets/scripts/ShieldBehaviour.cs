/*
 * Counts the shield down from duration seconds, shows the remaining whole seconds, and shows or
 * hides the shield by its material alpha. Once the count falls below one, it tells GameSession to
 * drop the shield.
 */
using System;
using UnityEngine;

[Serializable]
public class ShieldBehaviour : MonoBehaviour {

	public TextMesh timerText;

	public float duration;
	private float timer;

	public GameObject gameController;

	public ShieldBehaviour () {
	}

	public virtual void Update () {
		// The count stops once it falls to 1 or less. A duration of 5 shows 4, 3, 2, 1.
		if (timer > 1) {
			timer -= Time.deltaTime;
			timerText.text = Mathf.FloorToInt (timer).ToString ();
		}

		// DisableShield hides the text and sets the timer to exactly 1, so SetShield(false) fires
		// once per shield.
		if (timerText.active && timer < 1) {
			(gameController.GetComponent (typeof(GameSession)) as GameSession).SetShield (false);
		}
	}

	public virtual void EnableShield () {
		timer = duration;

		timerText.active = true;

		Color colour = gameObject.renderer.material.color;
		colour.a = 1;
		gameObject.renderer.material.color = colour;
	}

	public virtual void DisableShield () {
		timerText.active = false;

		Color colour = gameObject.renderer.material.color;
		colour.a = 0;
		gameObject.renderer.material.color = colour;

		timer = 1;
	}
}
