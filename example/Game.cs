// The start: builds the scene that Unity would load, runs its frames and plays it from standard input.
using System;
using UnityEngine;

public static class Game {

	/// <summary>
	/// Load assigns these and Sound and Button read them, so radio must be set before any Sound
	/// call and controller before any Button call, or those objects get null.
	/// </summary>
	static GameObject radio;
	static GameObject controller;

	/// <summary>
	/// Load has already run one frame, so every Start has happened; "wait 0" then prints the first
	/// screen without running another frame.
	/// </summary>
	public static void Main () {
		Load ();
		Do ("wait 0");
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Do (line);
		}
	}

	public static void Do (string line) {
		// Empty entries are dropped, so runs of spaces still give the expected word count; a line
		// that matches no command prints the usage and returns before any screen is printed.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0, y = 0;
		int frames = 0;
		if (words.Length == 3 && words[0] == "click" && float.TryParse (words[1], out x) && float.TryParse (words[2], out y)) {
			Engine.Tap (x, y);
		} else if (words.Length == 2 && words[0] == "wait" && int.TryParse (words[1], out frames)) {
			// A count of 0, or a negative one, runs no frame but still prints the screen.
			for (int i = 0; i < frames; i++) {
				Engine.Frame ();
			}
		} else if (words.Length == 1 && words[0] == "esc") {
			Engine.Press (KeyCode.Escape);
		} else {
			Console.WriteLine ("usage: click X Y | wait FRAMES | esc");
			return;
		}
		Console.WriteLine ("screen:");
		// Only live objects with an enabled renderer are listed, in creation order; text is quoted
		// with newlines turned to spaces, and alpha is added only below 1, as in Shield at 31 10
		// size 62 alpha 0.
		foreach (GameObject o in Engine.Live ()) {
			Renderer r = o.renderer;
			if (r != null && r.enabled) {
				TextMesh t = o.GetComponent (typeof(TextMesh)) as TextMesh;
				Console.WriteLine ("  {0} at {1:0.#} {2:0.#} size {3:0.#}{4}{5}", o.name, o.transform.position.x, o.transform.position.y, o.transform.localScale.x,
					t == null ? "" : " \"" + t.text.Replace ("\n", " ") + "\"", r.material.color.a < 1 ? " alpha " + r.material.color.a.ToString ("0.##") : "");
			}
		}
	}

	/// <summary>
	/// Position is set in world space even under a parent; the parent only makes the child's
	/// liveness and broadcasts follow it. Without a Renderer the object can run scripts but is
	/// never printed.
	/// </summary>
	static GameObject Add (string name, GameObject parent, float x, float y, float size, bool visible = true) {
		GameObject o = new GameObject (name);
		if (parent != null) {
			o.transform.parent = parent.transform;
		}
		o.transform.position = new Vector3 (x, y, 0);
		o.transform.localScale = new Vector3 (size, size, size);
		if (visible) {
			o.AddComponent<Renderer> ();
		}
		return o;
	}

	static TextMesh Text (string name, GameObject parent, float x, float y, string text) {
		TextMesh t = Add (name, parent, x, y, 1).AddComponent<TextMesh> ();
		t.text = text;
		return t;
	}

	static AudioSource Sound (string name) {
		return Add (name, radio, 0, 0, 1, false).AddComponent<AudioSource> ();
	}

	static GameObject Prefab (string name, float size, bool visible = true) {
		GameObject o = Add (name, null, 0, 0, size, visible);
		// Inactive, so the template itself is never started, updated, printed or tapped.
		o.active = false;
		return o;
	}

	static GameObject Button<T> (string name, GameObject parent, float x, float y, float size) where T : Component, new() {
		GameObject o = Add (name, parent, x, y, size);
		// The collider makes a tap count when it lands within half its size of the center.
		o.AddComponent<Collider2D> ();
		T b = o.AddComponent<T> ();
		// T must declare public fields named radio and gameController, or GetField gives null and
		// SetValue throws.
		typeof(T).GetField ("radio").SetValue (b, radio);
		typeof(T).GetField ("gameController").SetValue (b, controller);
		return o;
	}

	public static void Load () {
		// Clears the old scene, pending destroys and cached prefs, so a second Load starts afresh
		// and rereads the prefs file.
		Engine.Clear ();
		GameObject camera = Add ("Main Camera", null, 31, 50, 1, false);
		// Camera.main looks the camera up by this tag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<AudioSource> ();
		radio = Add ("Radio", null, 0, 0, 1, false);
		RadioBehaviour radioBehaviour = radio.AddComponent<RadioBehaviour> ();
		radioBehaviour.knockOnWood = Sound ("KnockOnWood");
		radioBehaviour.bubblePop = Sound ("BubblePop");
		Add ("AnalyticsManager", null, 0, 0, 1, false).AddComponent<AnalyticsManager> ();

		GameObject popEffect = Prefab ("PopEffect", 9, false);
		GameObject hitText = Prefab ("HitText", 1);
		hitText.AddComponent<TextMesh> ();
		hitText.AddComponent<HitMessageBehaviour> ();
		GameObject bubble = Prefab ("Bubble", 9);
		bubble.tag = "Bubble";
		bubble.AddComponent<BubbleBehaviour> ().popEffect = popEffect;
		bubble.AddComponent<HitMessage> ().prefabText = hitText;
		bubble.AddComponent<Collider2D> ();
		GameObject bonus = Prefab ("Bonus", 8);
		bonus.AddComponent<ShieldBonusBehaviour> ().velocity = 0.5;
		bonus.AddComponent<HitMessage> ().prefabText = hitText;
		bonus.AddComponent<Collider2D> ();

		controller = Add ("GameController", null, 0, 0, 1, false);
		GameObject shield = Add ("Shield", null, 31, 10, 62);
		ShieldBehaviour shieldBehaviour = shield.AddComponent<ShieldBehaviour> ();
		shieldBehaviour.timerText = Text ("ShieldTimer", shield, 31, 4, "");
		shieldBehaviour.duration = 10;
		shieldBehaviour.gameController = controller;
		GameSession session = controller.AddComponent<GameSession> ();
		session.shieldObject = shield;
		session.scoreText = Text ("ScoreText", null, 5, 95, "0");
		session.bonusObject = bonus;
		Add ("BubbleSpawner", controller, 0, 0, 1, false).AddComponent<BubbleSpawner> ().bubble = bubble;

		MenuScript menu = controller.AddComponent<MenuScript> ();
		// Menu has no renderer but parents the menu items, so deactivating it hides them all at
		// once.
		menu.menu = Add ("Menu", null, 31, 50, 1, false);
		menu.startScreen = Add ("StartScreen", menu.menu, 31, 80, 40);
		menu.highScoreText = Text ("HighScoreText", menu.menu, 31, 68, "");
		menu.newText = Text ("NewText", menu.menu, 52, 68, "New!").gameObject;
		Button<playButtonScript> ("PlayButton", menu.menu, 31, 50, 14);
		Button<HelpButtonBehaviour> ("HelpButton", menu.menu, 15, 30, 10);
		// Both music buttons share one spot, so a tap there hits whichever of them is live.
		menu.musicOnButton = Button<MusicOnButtonBehaviour> ("MusicOnButton", menu.menu, 47, 30, 10);
		menu.musicOffButton = Button<MusicOffButtonBehaviour> ("MusicOffButton", menu.menu, 47, 30, 10);
		menu.helpMenu = Text ("HelpMenu", null, 31, 90, "Tap the bubbles before they reach the bottom. Tap the bonus for a shield.").gameObject;
		Button<BackButtonBehaviour> ("BackButton", menu.helpMenu, 31, 15, 10);
		// Runs the Start of every live script before any input.
		Engine.Frame ();
	}
}
