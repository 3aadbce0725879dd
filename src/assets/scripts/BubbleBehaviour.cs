/*
 * Moves a bubble down the screen faster every frame. A click scores a point and either pops the
 * bubble or, if it is large, shrinks it. A bubble that falls below y = 10 pops, frees a slot in
 * the spawner and asks the game controller to end the round.
 */
using System;
using UnityEngine;

[Serializable]
public class BubbleBehaviour : MonoBehaviour {

	/// <summary>
	/// Fall speed in units per frame. It grows by 0.004 each frame, so after 10 frames the speed is
	/// 0.04 and the bubble has fallen 0.18 in total.
	/// </summary>
	private double velocity;

	private GameObject gameController;
	public GameObject popEffect;
	public GameObject radio;

	public BubbleBehaviour () {
	}

	public virtual void Start () {
		velocity = 0;
		gameController = GameObject.Find ("GameController");
		radio = GameObject.Find ("Radio");
	}

	public virtual void Update () {
		Vector3 v3 = gameObject.transform.position;
		v3.y = (float)(v3.y - velocity);
		gameObject.transform.position = v3;

		velocity += 0.004f;

		// GameSession ignores EndGame while the shield is on, but the bubble is destroyed either
		// way. That is how the shield absorbs a miss.
		if (gameObject.transform.position.y < 10) {
			GameObject.Find ("BubbleSpawner").SendMessage ("LowerBubbleCount");
			Destroy (gameObject);

			Instantiate (popEffect, transform.position, Quaternion.Euler (0, 0, 0));
			GameObject.Find ("GameController").SendMessage ("EndGame");
		}
	}

	public virtual void Clicked () {
		gameController.SendMessage ("AddPoints", 1);
		radio.SendMessage ("BubblePop");
		(gameObject.GetComponent (typeof(HitMessage)) as HitMessage).playHitMessage ("+1");
		// The spawner makes bubbles of scale 9 or 14. A 14 is shrunk to 9 and restarts its fall
		// from rest, so it needs two clicks.
		if (gameObject.transform.localScale.x >= 10) {
			velocity = 0;
			gameObject.transform.localScale = new Vector3(9, 0.1f, 9);
		} else {
			GameObject.Find ("BubbleSpawner").SendMessage ("LowerBubbleCount");

			Instantiate (popEffect, transform.position, Quaternion.Euler (0, 0, 0));
			Destroy (gameObject);
		}
	}
}
