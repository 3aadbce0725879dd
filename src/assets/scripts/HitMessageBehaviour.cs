/*
 * Drifts a hit text in a random direction at 0.1 units per frame while lowering its material alpha
 * by 0.01 per frame. A fully opaque text is invisible after 100 frames.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class HitMessageBehaviour : MonoBehaviour {

	private float velocity;
	private double xDirection;
	private double yDirection;

	public HitMessageBehaviour () {
	}

	public virtual void Start () {
		// Mathf.Sin and Cos take radians, so 0–360 spans many turns. The direction is still a unit
		// vector.
		float bounceAngle = Random.value * 360;
		yDirection = Mathf.Sin (bounceAngle);
		xDirection = Mathf.Cos (bounceAngle);

		velocity = 0.1f;
	}

	public virtual void Update () {
		Color colour = gameObject.renderer.material.color;
		colour.a -= 0.01f;
		gameObject.renderer.material.color = colour;

		Vector3 v3tmp = transform.position;
		v3tmp.x = (float)(v3tmp.x + xDirection * velocity);
		v3tmp.y = (float)(v3tmp.y + yDirection * velocity);

		transform.position = v3tmp;
	}
}
