/*
 * Shows a short floating text at this object's position, half a unit lower on z. The message is
 * converted to a string, written into the prefab's TextMesh, and the text is destroyed after one
 * second.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class HitMessage : MonoBehaviour {

	public GameObject prefabText;

	public HitMessage () {
	}

	public virtual void playHitMessage (object message) {
		GameObject hitText = (GameObject)Instantiate (prefabText, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f), Quaternion.Euler (0, 0, 0));

		object text = message;
		if (!(text is string))
			text = RuntimeServices.Coerce (text, typeof(string));
		(hitText.GetComponent (typeof(TextMesh)) as TextMesh).text = (string)text;
		Destroy (hitText, 1f);
	}
}
