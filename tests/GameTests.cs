using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that the start builds, one job a test, with the clock and the keys driven here.
/// </summary>
public class GameTests
{
	const float Step = 1f / 30;
	readonly string[] storyWords;

	public GameTests()
	{
		Input.held.Clear();
		SceneManager.builders["Main"] = Program.BuildScene;
		SceneManager.LoadScene("Main");
		Engine.Frame(0);
		TypingHandler typing = Object.FindObjectOfType<TypingHandler>();
		storyWords = typing.PlayerSentences.Concat(typing.RadioSentences).SelectMany(s => s.Split(' ')).ToArray();
	}

	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static string Word => Find<Text>("Word").text;
	static string Depth => Find<Text>("DEPTH").text;
	static float WaterY => Find<Image>("Water").rectTransform.localPosition.y;
	static IEnumerable<Leak> Leaks => Engine.objects.Select(o => o.GetComponent<Leak>()).Where(l => l != null).ToList();

	/// <summary>
	/// Runs one frame with key typed in it; with plug, the keys of the open leaks are held, but open's.
	/// </summary>
	static void Frame(string key, float step, bool plug, Leak open = null)
	{
		Input.held.Clear();
		if (plug)
			foreach (Leak l in Leaks.Where(l => l.Key != open?.Key && l.gameObject.activeSelf))
				Input.held.Add(l.SpecialKey ? l.mainKey : Input.KeyOf(l.Key[0]));
		Engine.Frame(step, key);
	}

	static void Type(string keys, float step = 0, bool plug = false)
	{
		foreach (char c in keys)
			Frame(c.ToString(), step, plug);
		Frame("", step, plug);
	}

	static void Wait(float seconds, bool plug = false, Leak open = null)
	{
		for (float t = 0; t < seconds; t += Step)
			Frame("", Step, plug, open);
	}

	static void Intro()
	{
		Type("start");
		Type("turnonthepower");
	}

	[Fact]
	public void TypingStartShowsTheFirstWord()
	{
		Type("stqart");
		Assert.Null(GameObject.Find("StartScreen"));
		Assert.Equal("turn", Word);
	}

	[Fact]
	public void TheIntroTurnsTheSubOnAndOpensALeak()
	{
		Intro();
		Assert.True(Find<Animator>("Sub").GetBool("On"));
		Assert.Contains(Word, storyWords);
		Assert.Null(Object.FindObjectOfType<Leak>());
		Wait(3.5f);
		Assert.NotNull(Object.FindObjectOfType<Leak>());
	}

	[Fact]
	public void WordsAndSentencesRaiseTheSub()
	{
		Intro();
		Type(Word);
		Assert.Equal("94 FT", Depth);
		Assert.Equal("fish9", Find<Image>("Fish").sprite.name);
		Assert.True(Find<Animator>("Fish").GetBool("Big"));
		Type(Word);
		Assert.Equal("fish8", Find<Image>("Fish").sprite.name);
		Assert.False(Find<Animator>("Fish").GetBool("Big"));
		int depth = 93;
		while (Depth == depth + " FT")
		{
			Type(Word);
			depth--;
		}
		Assert.Equal(depth - 5 + " FT", Depth);
	}

	[Fact]
	public void TheSubSinksBackToTheBottom()
	{
		Intro();
		Type(Word);
		Wait(3);
		Assert.Equal("94.5 FT", Depth);
		Wait(6);
		Assert.Equal("95 FT", Depth);
	}

	[Fact]
	public void HoldingALeakPlugsItUntilItCloses()
	{
		Intro();
		Wait(4);
		Leak leak = Object.FindObjectOfType<Leak>();
		float y = WaterY;
		Wait(8);
		Assert.True(WaterY > y);
		y = WaterY;
		// Kept plugged, its timer runs down until it closes, or is picked again and its timer refills.
		float fill = 1;
		int open = 0;
		for (int i = 0; i < 3000 && leak.gameObject.activeSelf && leak.timer.fillAmount <= fill; i++)
		{
			fill = leak.timer.fillAmount;
			open = Leaks.Count(l => l.gameObject.activeSelf);
			Wait(Step, true);
		}
		Assert.True(!leak.gameObject.activeSelf || leak.timer.fillAmount > fill);
		Assert.True(Leaks.Count(l => l.gameObject.activeSelf) >= open);
		Wait(4, true);
		Assert.True(WaterY < y);
	}

	[Fact]
	public void ALeakPickedAgainFloods()
	{
		Intro();
		// Every open leak is held until one that closed, and stayed closed past its flood check, opens again
		// with a key of its own.
		HashSet<Leak> opened = new HashSet<Leak>();
		Dictionary<Leak, float> closedAt = new Dictionary<Leak, float>();
		Leak again = null;
		for (int i = 0; i < 20000 && again == null; i++)
		{
			Wait(Step, true);
			foreach (Leak l in Leaks)
			{
				if (l.gameObject.activeSelf)
				{
					if (opened.Add(l) && closedAt.TryGetValue(l, out float t) && Engine.time - t > 1.5f && Leaks.Count(o => o.gameObject.activeSelf && o.Key == l.Key) == 1)
						again = l;
				}
				else if (opened.Remove(l))
					closedAt[l] = Engine.time;
			}
		}
		float y = WaterY;
		// It floods at least 1 a second beyond what the held one drains; a leak that opens fresh floods once,
		// which shows at most 2 above (12 in UI units).
		Wait(10, true, again);
		Assert.True(WaterY > y + 24);
	}

	[Fact]
	public void FloodingLosesAndRestartPlaysAgain()
	{
		Intro();
		Wait(60);
		Assert.NotNull(GameObject.Find("GameOverScreen"));
		Type("restart");
		Type("x");
		Assert.NotNull(GameObject.Find("StartScreen"));
		Assert.Null(GameObject.Find("GameOverScreen"));
	}

	[Fact]
	public void TypingEverySentenceWins()
	{
		Intro();
		for (int i = 0; i < 100 && GameObject.Find("GameWinScreen") == null; i++)
			Type(Word, Step, true);
		Assert.NotNull(GameObject.Find("GameWinScreen"));
		Assert.Null(GameObject.Find("GameOverScreen"));
	}
}
