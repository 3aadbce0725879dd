/*
 * Runs a round of play. Each tap becomes a Clicked message to whichever 2D collider lies under the
 * pointer. It keeps the score and the saved high score, spawns bonus objects, and ends the round
 * unless the shield is up. InitGame hides the menu, broadcasts StartGame to this object and its
 * children, and resets the counters. EndGame sends analytics, saves any new high score, shows the
 * menu and clears the remaining bubbles. MenuScript on the same object holds the menu state and
 * relays music toggles here.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GameSession : MonoBehaviour {

	private int bonusObjectsSpawned;
	private int bonusObjectsClicked;
	/// <summary>
	/// Seconds since the last InitGame, reported as play time when the round ends.
	/// </summary>
	private float timer;

	private int score;
	private int highScore;
	private GameObject bubbleSpawner;
	private GameObject AnalyticsManager;

	private float bonusSpawnOdds;
	private bool musicOn;

	public GameObject pulse;
	public GameObject shieldObject;
	public TextMesh scoreText;

	public GameObject bonusObject;

	private bool shield;

	/// <summary>
	/// Score needed before bonus odds start to build. After each bonus it is set 20 above the score
	/// at that moment.
	/// </summary>
	private int nextBonus;

	public GameSession () {
	}

	public virtual void Start () {
		Screen.orientation = ScreenOrientation.Portrait;
		Application.targetFrameRate = 60;

		AnalyticsManager = GameObject.Find ("AnalyticsManager");

		score = 0;
		bonusSpawnOdds = 0;
		ResetNextBonus ();

		musicOn = true;

		// GetInt returns 0 when no high score has been saved yet.
		highScore = PlayerPrefs.GetInt ("highScore");

		(gameObject.GetComponent (typeof(MenuScript)) as MenuScript).ShowMenu (highScore, false, false);

		bubbleSpawner = GameObject.Find ("BubbleSpawner");

		SetShield (false);
	}

	public virtual void Update () {
		timer += Time.deltaTime;

		if (Input.GetMouseButtonDown (0)) {
			checkTouch (Input.mousePosition);
		}

		// Odds rise by 0.000007 per frame once the score reaches the threshold and the menu is
		// hidden. After 1000 frames, about 17 s at 60 fps, the chance per frame is 0.007.
		if (score >= nextBonus && !(gameObject.GetComponent (typeof(MenuScript)) as MenuScript).MenuIsActive ()) {
			bonusSpawnOdds += 0.000007f;
			if (Random.value < bonusSpawnOdds) {
				Debug.Log ("BonusSpawnOdds = " + bonusSpawnOdds);

				SpawnBonusObject ();
				nextBonus = score + 20;
				bonusSpawnOdds = 0;
			}
		}

		// Quit game when ESC key is pressed
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	public virtual void ResetNextBonus () {
		nextBonus = 20;
	}

	public virtual void SpawnBonusObject () {
		bonusObjectsSpawned++;

		// Starts off-screen at x = -15. ShieldBonusBehaviour moves it rightward and destroys it at
		// x = 200.
		float startHeight = 25 + Random.value * (35 - 25);

		Instantiate (bonusObject, new Vector3(-15, startHeight, 0), Quaternion.Euler (0, 0, 0));
	}

	public virtual void InitGame () {
		(gameObject.GetComponent (typeof(MenuScript)) as MenuScript).HideMenu ();
		gameObject.BroadcastMessage ("StartGame");
		score = 0;
		ResetNextBonus ();
		bonusSpawnOdds = 0;
		scoreText.text = score.ToString ();

		if (musicOn)
			Camera.main.audio.Play ();

		timer = 0;
		bonusObjectsSpawned = 0;
		bonusObjectsClicked = 0;
	}

	public virtual void EndGame () {
		// With the shield up, the whole call is skipped, so a bubble reaching the bottom costs
		// nothing.
		if (!shield) {
			SendEndGameAnalytics ();

			if (musicOn) {
				Camera.main.audio.Stop ();
			}

			if (score > highScore) {
				highScore = score;

				PlayerPrefs.SetInt ("highScore", highScore);
				PlayerPrefs.Save ();

				(gameObject.GetComponent (typeof(MenuScript)) as MenuScript).ShowMenu (highScore, true, true);
			} else {
				(gameObject.GetComponent (typeof(MenuScript)) as MenuScript).ShowMenu (highScore, false, true);
			}

			bubbleSpawner.SendMessage ("EndGame");

			// Leftover bubbles are destroyed without lowering the spawner count; StartGame resets
			// that count to zero.
			GameObject[] bubbles = GameObject.FindGameObjectsWithTag ("Bubble");
			for (int i = 0; i < bubbles.Length; i++) {
				Destroy (bubbles [i]);
			}
		}
	}

	public virtual void SendEndGameAnalytics () {
		AnalyticsManager.SendMessage ("NewScore", score);
		AnalyticsManager.SendMessage ("NewTime", timer);
		AnalyticsManager.SendMessage ("NewBonusSpawns", bonusObjectsSpawned);
		AnalyticsManager.SendMessage ("NewBonusClicks", bonusObjectsClicked);
	}

	public virtual void checkTouch (object pos) {
		// The cast unboxes the mouse position. Assigning to Vector2 drops z before the point test.
		Vector2 worldPoint = Camera.main.ScreenToWorldPoint ((Vector3)pos);

		Collider2D hit = Physics2D.OverlapPoint (worldPoint);

		if (hit) {
			// DontRequireReceiver lets colliders without a Clicked method be hit without an error.
			hit.transform.gameObject.SendMessage ("Clicked", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void AddPoints (int points) {
		score += points;
		scoreText.text = score.ToString ();
	}

	public virtual void BonusObjectClicked () {
		bonusObjectsClicked++;
	}

	public virtual bool ShieldIsOn () {
		return shield;
	}

	public virtual void SetShield (bool val) {
		shield = val;
		if (shield) {
			shieldObject.SendMessage ("EnableShield");
		} else {
			shieldObject.SendMessage ("DisableShield");
		}
	}

	public virtual void MusicOn () {
		musicOn = true;
	}

	public virtual void MusicOff () {
		musicOn = false;
	}
}
