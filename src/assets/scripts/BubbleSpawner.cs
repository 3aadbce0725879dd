/*
 * Spawns falling bubbles at random spots while a round is running, keeping at most ten alive. Each
 * bubble lowers the counter through LowerBubbleCount when it goes. Every frame rolls against a
 * chance that grows 1% per miss. Each spawn resets that chance to a base value that itself rises
 * with every bubble, so spawns speed up over a round.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class BubbleSpawner : MonoBehaviour {

	public GameObject bubble;
	private bool inGame;
	private int MAXBUBBLES;
	private int bubbleCount;

	private double startSpawnChance;
	private double dynamicSpawnChance;

	public BubbleSpawner () {
		MAXBUBBLES = 10;
	}

	public virtual void Start () {
		inGame = false;
		bubbleCount = 0;
	}

	public virtual void Update () {
		if (inGame && bubbleCount < MAXBUBBLES) {
			if (Random.value < dynamicSpawnChance) {
				SpawnBubble ();
			} else {
				dynamicSpawnChance *= 1.01f;
			}
		}
	}

	public virtual void SpawnBubble () {
		bubbleCount++;

		// The base grows by 2% per spawn up to about 0.013, then by 0.001 per spawn. For example,
		// 0.008 becomes 0.00816 after the first spawn.
		if (startSpawnChance <= 0.013f) {
			startSpawnChance *= 1.02f;
		} else {
			startSpawnChance += 0.001f;
		}

		dynamicSpawnChance = startSpawnChance;

		float startHeight = 110 + Random.value * (140 - 110);
		float randomX = 10 + Random.value * (52 - 10);

		GameObject bubbleCopy = (GameObject)Instantiate (bubble, new Vector3(randomX, startHeight, 0), Quaternion.Euler (90, 0, 180));

		// About 30% of bubbles get size 14, which BubbleBehaviour turns into a two-click bubble.
		int size = 9;
		if (Random.value > 0.7f)
			size += 5;

		bubbleCopy.transform.localScale = new Vector3(size, 0.1f, size);
	}

	public virtual void StartGame () {
		inGame = true;
		bubbleCount = 0;
		startSpawnChance = 0.008f;
		// A chance of 1.0 spawns a bubble on the first frame of a round, unless Random.value
		// returns exactly 1.
		dynamicSpawnChance = 1.0f;
	}

	public virtual void EndGame () {
		inGame = false;
	}

	public virtual void LowerBubbleCount () {
		bubbleCount--;
	}
}
