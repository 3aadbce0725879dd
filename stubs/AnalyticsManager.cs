// Stand-in for the analytics service that GameSession reports each game's figures to: it logs each figure.
using System;
using UnityEngine;

[Serializable]
public class AnalyticsManager : MonoBehaviour {

	public virtual void NewScore (int score) {
		Debug.Log ("analytics: score " + score);
	}

	public virtual void NewTime (float time) {
		Debug.Log ("analytics: time " + time.ToString ("0.##") + " s");
	}

	public virtual void NewBonusSpawns (int spawns) {
		Debug.Log ("analytics: bonus spawns " + spawns);
	}

	public virtual void NewBonusClicks (int clicks) {
		Debug.Log ("analytics: bonus clicks " + clicks);
	}
}
