// The start: does the host's part, building the game's scene in code as a Unity scene would and
// playing it in a terminal through the Unity stand-in's frame loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// Creates a named object, optionally under a parent, and attaches one T. The GameObject
	/// constructor has already added a Transform, so T is the object's second component.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return new GameObject(name, parent).AddComponent<T>();
	}

	static Text Label(string name, GameObject parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Builds a text object holding the prompt and hides it at once. The screen is returned as its
	/// GameObject and its Text through the out parameter, so both can be assigned to the script's
	/// fields.
	/// </summary>
	static GameObject Panel(string name, string prompt, out Text text)
	{
		text = Label(name, null, prompt);
		text.gameObject.SetActive(false);
		return text.gameObject;
	}

	/// <summary>
	/// Builds the scene's objects and sets the fields that the Unity inspector would set.
	/// </summary>
	public static void BuildScene()
	{
		Add<Camera>("Camera");
		Add<Animator>("SeaFloorWindow");
		new GameObject("SeaFloor");
		Add<Text>("DEPTH");
		GameObject fish = Add<Image>("Fish").gameObject;
		fish.AddComponent<AudioSource>();
		fish.AddComponent<Animator>();
		Add<Animator>("Avatar");
		Add<Animator>("Sub");
		Add<AudioSource>("Plug");
		Image water = Add<Image>("Water");
		water.rectTransform.localPosition = new Vector2(0, -600);
		GameObject startScreen = Label("StartScreen", null, "Type start to dive").gameObject;

		GameScript gs = Add<GameScript>("GameScript");
		Add<AudioSource>("GameOver", gs.gameObject);
		Add<AudioSource>("GameWin", gs.gameObject);
		gs.startText = Add<Text>("StartText", startScreen);
		gs.gameOver = Panel("GameOverScreen", "The sub is flooded. Type restart: ", out gs.loseTxt);
		gs.gameWin = Panel("GameWinScreen", "You reached the surface! Type restart: ", out gs.winTxt);
		// Index i gives the name "fish" + i, so entry 9 of each array is named fish9.
		gs.fishes = Enumerable.Range(0, 10).Select(i => new Sprite { name = "fish" + i }).ToArray();
		gs.fishSounds = Enumerable.Range(0, 10).Select(i => new AudioClip { name = "fish" + i }).ToArray();

		TypingHandler typing = Add<TypingHandler>("TypingHandler");
		Add<AudioSource>("mmblSound", typing.gameObject);
		Add<AudioSource>("TypeSound", typing.gameObject);
		typing.gs = gs;
		typing.text = Add<Text>("Word");
		typing.Sentences = new List<string>();
		typing.spareLetters = new List<string>();
		typing.PlayerSentences = new List<string> { "blow the ballast", "hold her steady" };
		typing.RadioSentences = new List<string> { "we see you", "keep rising" };

		LeakHandler leakHandler = Add<LeakHandler>("LeakHandler");
		Add<AudioSource>("NewLeak", leakHandler.gameObject);
		leakHandler.gs = gs;
		leakHandler.Water = water;
		leakHandler.leaks = new List<Leak>();
		// Four leak objects start inactive. Their hole, timer and key children have no active
		// check of their own, so they disappear with the parent through activeInHierarchy.
		for (int i = 0; i < 4; i++)
		{
			string name = "Leak" + i;
			Leak leak = Add<Leak>(name);
			leak.gameObject.AddComponent<AudioSource>();
			leak.gameObject.SetActive(false);
			leak.leakHandler = leakHandler;
			leak.visual = Add<Image>(name + " hole", leak.gameObject);
			leak.timer = Add<Image>(name + " timer", leak.gameObject);
			leak.indicator = Add<Text>(name + " key", leak.gameObject);
			leakHandler.leaks.Add(leak);
		}
		// Only the last leak is keyed to the space bar. The others keep the Key that Leak itself
		// gives them.
		leakHandler.leaks[3].SpecialKey = true;
		leakHandler.leaks[3].Key = "SPACE";
		leakHandler.leaks[3].mainKey = KeyCode.Space;

		Add<GameController>("GameController");
	}

	/// <summary>
	/// Gives null for anything with nothing to print, such as the Transform, sounds, scripts and
	/// disabled images, so these drop out of the object's line.
	/// </summary>
	static string Show(Component c) => c switch
	{
		Text t => "\"" + t.text + "\" " + t.color,
		Image i => i.enabled ? $"[{i.sprite?.name}] fill {i.fillAmount} at {i.rectTransform.localPosition}" : null,
		Animator a => string.Join(" ", a.values.Select(v => v.Key + "=" + v.Value)),
		Camera cam => "sky " + cam.backgroundColor,
		_ => null
	};

	/// <summary>
	/// LoadScene only marks the scene as pending, so the first Frame runs with no objects and
	/// builds the scene at its end. Awake, Start and Update first run on the next frame.
	/// </summary>
	static void Main()
	{
		SceneManager.builders["Main"] = BuildScene;
		SceneManager.LoadScene("Main");
		Queue<char> typed = new Queue<char>();
		string shown = null, sounds = "";
		while (true)
		{
			// Drains every waiting key into the queue, so keys typed faster than one a frame are
			// kept and fed in later frames.
			while (System.Console.KeyAvailable)
				typed.Enqueue(System.Console.ReadKey(true).KeyChar);
			// One key a frame; a terminal tells no release, so a capital letter or a space stays held until typed again.
			string key = typed.Count > 0 ? typed.Dequeue().ToString() : "";
			// A capital or a space toggles its key in Input.held. Typing "A" holds KeyCode.A and a
			// second "A" releases it. Lowercase letters only count in the frame they are typed.
			if (key != "" && (char.IsUpper(key[0]) || key == " "))
			{
				KeyCode held = Input.KeyOf(key[0]);
				if (!Input.held.Remove(held))
					Input.held.Add(held);
			}
			Engine.Frame(1f / 30, key);
			// Frame clears the started list each frame, so the last sounds stay shown until a new
			// one plays.
			if (AudioSource.started.Count > 0)
				sounds = string.Join(", ", AudioSource.started.Select(s => s.gameObject.name));
			// Keeps active objects that show something, or whose only component is their
			// Transform, such as SeaFloor, which prints as a bare name.
			IEnumerable<string> lines = from o in Engine.objects
				where o.activeInHierarchy
				let shows = string.Join(" ", o.components.Select(Show).Where(s => s != null))
				where shows != "" || o.components.Count == 1
				select o.name + ": " + shows;
			string screen = string.Join("\n", lines) + "\nheld: " + string.Join(" ", Input.held) + "\nsounds started: " + sounds + "\n" + string.Join("\n", Engine.log.TakeLast(3));
			// Clears and rewrites the terminal only when the picture differs from the last one
			// drawn.
			if (screen != shown)
			{
				System.Console.Clear();
				System.Console.Write(screen);
				shown = screen;
			}
			// Gives about 30 frames a second. The clock still advances a fixed 1/30 each frame,
			// however long the frame really took.
			System.Threading.Thread.Sleep(33);
		}
	}
}
