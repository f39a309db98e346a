// Stand-in for the Unity player, and the program's start. It builds the scene that the Unity editor
// would hold, gives the serialized fields blank placeholders, calls every Start, then runs frames.
// It reads one command a line from standard input: a button code (a number, or a member name of
// INPUT_NEXT_CODE or INPUT_REQUIRE) is a tap followed by one frame, "wait S" runs S seconds of
// frames. After each it prints the state and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player {
	public const float FRAME_TIME = 1f / 30f;

	public static void Main() {
		string line;
		object name;
		int code;

		Build();
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ');
			if (words[0] == "wait" && words.Length == 2) Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (int.TryParse(words[0], out code)) Tap(code);
			else if (Enum.TryParse(typeof(MainProcessCode.INPUT_NEXT_CODE), words[0], out name) || Enum.TryParse(typeof(MainProcessCode.INPUT_REQUIRE), words[0], out name)) Tap(Convert.ToInt32(name));
			else {
				Console.WriteLine("unknown command: " + line);
				continue;
			}
			Print();
		}
	}

	/// <summary>
	/// A new scene, as at a launch: System with one child per script and the sound sources, and
	/// the ad objects at the root.
	/// </summary>
	public static void Build() {
		GameObject.roots.Clear();
		MonoBehaviour.invokes.Clear();
		MonoBehaviour.coroutines.Clear();
		Time.time = 0;

		Transform system = new GameObject("System").transform;
		foreach (Type script in new Type[] { typeof(MainProcessCode), typeof(ConnectionCode), typeof(ResourceCode), typeof(IntroCode), typeof(MenuCode), typeof(PlayCode), typeof(SuccessCode), typeof(TrapCode), typeof(SoundCode) }) {
			system.FindChild(script.Name).gameObject.AddComponent(script);
		}
		foreach (string source in new string[] { "AudioBGM", "AudioSE0", "AudioSE1", "AudioSE2", "AudioSE3" }) {
			system.FindChild(source).GetComponent(typeof(AudioSource));
		}
		foreach (Type ad in new Type[] { typeof(TTADCode), typeof(ADGenerationMovieCode), typeof(AdMobInterstitialCode) }) {
			new GameObject(ad.Name).AddComponent(ad);
		}

		SoundCode sound = system.FindChild("SoundCode").GetComponent<SoundCode>();
		sound.bgmClip[0] = new AudioClip { name = "bgm0" };
		for (int i = 0; i < 4; i++) sound.seClip[i] = new AudioClip { name = "se" + i };
		MainProcessCode main = system.FindChild("MainProcessCode").GetComponent<MainProcessCode>();
		for (int i = 0; i < 50; i++) {
			main.spriteQ[i] = new Sprite { name = "question" + i };
			main.spriteA[i] = new Sprite { name = "answer" + i };
		}
		system.FindChild("MenuCode").GetComponent<MenuCode>().prefabCellBase = (GameObject)Resources.Load("Prefabs/prefabCellBase", typeof(GameObject));

		foreach (GameObject gameObject in Live()) {
			foreach (Component component in gameObject.components.ToArray()) component.Call("Start");
		}
	}

	public static void Frame() {
		Time.deltaTime = FRAME_TIME;
		Time.time += FRAME_TIME;
		foreach (GameObject gameObject in Live()) {
			foreach (Component component in gameObject.components.OfType<MonoBehaviour>().ToArray()) component.Call("Update");
		}
		MonoBehaviour.RunLater();
	}

	public static void Wait(float seconds) {
		for (int i = (int)Math.Round(seconds / FRAME_TIME); i > 0; i--) Frame();
	}

	/// <summary>
	/// Clicks the live button that reports code, unless it is not interactable, then runs a frame.
	/// The screens' own buttons are prefab data that is not written, so a code of 50 or more that
	/// no live button reports is clicked through a listener of its own.
	/// </summary>
	public static void Tap(int code) {
		UIButtonInputListenerCode listener = Live().SelectMany(gameObject => gameObject.components).OfType<UIButtonInputListenerCode>().LastOrDefault(l => l.code == code);
		if (listener == null && code >= 50) listener = new UIButtonInputListenerCode { code = code };
		if (listener != null && (listener.gameObject == null || listener.GetComponent<Button>().interactable)) listener.UIButtonInputListener();
		Frame();
	}

	/// <summary>
	/// Prints "state main_state sub_state", then each live, active object that shows a text, a
	/// sprite or a played animation, with its path.
	/// </summary>
	public static void Print() {
		Console.WriteLine("state " + MainProcessCode.main_state + " " + MainProcessCode.sub_state);
		foreach (GameObject gameObject in Live()) {
			foreach (Component component in gameObject.components) {
				string shown = component switch {
					Text text when !string.IsNullOrEmpty(text.text) => "text \"" + text.text.Replace("\n", "\\n") + "\"",
					TextMesh mesh when !string.IsNullOrEmpty(mesh.text) => "text \"" + mesh.text.Replace("\n", "\\n") + "\"",
					SpriteRenderer renderer when renderer.sprite != null => "sprite " + renderer.sprite.name,
					Animation animation when animation.played != null => "animation " + animation.played,
					_ => null
				};
				if (shown != null) Console.WriteLine("  " + PathOf(gameObject.transform) + " " + shown);
			}
		}
	}

	static string PathOf(Transform transform) {
		return transform.parent == null ? transform.gameObject.name : PathOf(transform.parent) + "/" + transform.gameObject.name;
	}

	// The active objects of the scene, each root before its children.
	static List<GameObject> Live() {
		List<GameObject> live = new List<GameObject>();
		foreach (GameObject root in GameObject.roots.ToArray()) AddActive(root.transform, live);
		return live;
	}

	static void AddActive(Transform transform, List<GameObject> live) {
		if (!transform.gameObject.activeSelf) return;
		live.Add(transform.gameObject);
		foreach (Transform child in transform.children) AddActive(child, live);
	}
}
