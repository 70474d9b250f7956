/*
 * Feeds sentences to the player one word and one letter at a time, advancing when the expected
 * letter is typed. The intro sentence comes first; finishing it ends intro mode, starts the leaks
 * and turns on the sub. After that each finished word raises the sub by 1 and each finished
 * sentence by 5, and new sentences are drawn at random from the player or radio list, changing
 * colour and typing sound. spareLetters holds alphabet letters absent from the current sentence,
 * handed to leaks as their keys. When no sentences remain, the player wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class TypingHandler : MonoBehaviour
{
	public GameScript gs;
	public Text text;
	public List<string> Sentences;
	public List<string> PlayerSentences;
	public List<string> RadioSentences;
	public List<string> spareLetters;

	private string alphabet = "abcdefghijklmnopqrstuvwxyz";
	private string Intro = "turn on the power";
	private string[] Words;
	private string Word;
	private string Sentence;
	private char Letter;
	private int WordCount;
	private int LetterCount;
	private int CurrentWord;
	private int CurrentLetter;

	AudioSource TypeSound;
	AudioSource mmbl;
	AudioSource type;
	private string currentTextColor;

	// Start is called before the first frame update
	void Start()
	{
		mmbl = transform.Find("mmblSound").GetComponent<AudioSource>();
		type = transform.Find("TypeSound").GetComponent<AudioSource>();
		TypeSound = type;
		currentTextColor = "White";
	}

	public string FindSpareLetter()
	{
		// Returns "Q" when the pool is empty.
		if (spareLetters.Count < 1)
		{
			return "Q";
		}

		string charReturn = spareLetters[Random.Range(0, spareLetters.Count)];
		spareLetters.Remove(charReturn);

		// The refill appends without clearing, so a letter can sit in the list twice.
		if (spareLetters.Count < 2)
		{
			PopulateSpareCharacters();
		}

		return charReturn.ToUpper();
	}

	public void FirstTimeInit()
	{
		Sentence = Intro;
		PopulateSpareCharacters();
		Words = Sentence.Split(' ');
		Sentences.Remove(Sentence);
		WordCount = Words.Length;
		CurrentWord = 0;
		NewWord(true);
	}

	public void PopulateSpareCharacters()
	{
		foreach (char item in alphabet)
		{
			// Matching is case-sensitive, so upper-case letters in the sentence do not keep their
			// lower-case form out of the list.
			int count = Regex.Matches(Sentence, item.ToString()).Count;
			if (count == 0)
			{
				spareLetters.Add(item.ToString());
			}
		}
	}

	void SentenceChoice(bool Player)
	{
		GameObject.Find("Avatar").GetComponent<Animator>().SetBool("Player", Player);
		if (Player)
		{
			TypeSound = mmbl;
			currentTextColor = "White";
		}
		else
		{
			TypeSound = type;
			currentTextColor = "Red";
		}
	}

	int SwitchSentences()
	{
		if (PlayerSentences.Count > 0)
		{
			return 1;
		}
		else if (RadioSentences.Count > 0)
		{
			return 2;
		}
		else { return 0; }
	}

	void Init()
	{
		//True for Player, false for radio
		if (Random.Range(0, 2) != 0)
		{
			print("player Natural");
			// Sentences refers to the same list object, so the later Remove also removes the
			// chosen sentence from PlayerSentences or RadioSentences.
			Sentences = PlayerSentences;
			SentenceChoice(true);

			if (PlayerSentences.Count == 0)
			{
				Sentences = RadioSentences;
				SentenceChoice(false);
			}
		}
		else
		{
			Sentences = RadioSentences;
			SentenceChoice(false);
			if (RadioSentences.Count == 0)
			{
				print("player Fix");
				Sentences = PlayerSentences;
				SentenceChoice(true);
			}
		}


		int rnd = Random.Range(0, Sentences.Count);
		Sentence = Sentences[rnd];
		spareLetters.Clear();
		foreach (char item in alphabet)
		{
			int count = Regex.Matches(Sentence, item.ToString()).Count;
			if (count == 0)
			{
				spareLetters.Add(item.ToString());
			}
		}

		Words = Sentence.Split(' ');
		Sentences.Remove(Sentence);
		WordCount = Words.Length;
		CurrentWord = 0;
		NewWord(true);
	}

	void EndIntro()
	{
		gs.introMode = false;
		FindObjectOfType<LeakHandler>().firstLeak();
		GameObject.Find("Sub").GetComponent<Animator>().SetBool("On",true);
	}

    void NewWord(bool firstWord)
	{
		if (!firstWord)
		{
			CurrentWord++;
			if (!gs.introMode)
			{
				gs.Rise(1);
			}

		}

		// A word index equal to WordCount means the sentence is finished.
		if (CurrentWord == WordCount)
		{
			if (gs.introMode)
			{
				EndIntro();
			}

			if (Sentences.Count > 0)
			{
				gs.Rise(5);
				Init();
			}
			else if (SwitchSentences() > 0)
			{
				Init();
			}
			else
			{
				print("Player Wins");
				gs.Win();
				// After a win the last sentence's first word is shown again, since Words[0] is
				// still read below.
				CurrentWord = 0;
			}
		}



		Word = Words[CurrentWord];
		text.text = Word;
		// LetterCount is the last index, so the word ends when CurrentLetter reaches Word.Length.
		LetterCount = Word.Length - 1;
		CurrentLetter = 0;
		NewLetter(true);
	}

	void NewLetter(bool firstLetter)
	{

		if (!firstLetter)
		{
			// Colours the typed prefix with a rich text tag; for "power" with CurrentLetter 1 this
			// gives "<color=White>po</color>wer".
			string newText = "<color="+ currentTextColor+">" + Word.Substring(0, CurrentLetter+1) + "</color>" + Word.Substring(CurrentLetter+1);
			TypeSound.pitch = Random.Range(.5f, 1.5f);
			TypeSound.Play();
			text.text = newText;
			CurrentLetter++;
		}

		if (CurrentLetter == LetterCount + 1)
		{
			NewWord(false);
		}
		else
		{
			Letter = Word[CurrentLetter];

		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.anyKey && !gs.GAMEOVER)
		{
			// A keystroke matches when inputString, lowercased, is exactly the expected letter.
			if (Input.inputString.ToLower() == Letter.ToString())
			{

				NewLetter(false);
			}
		}
	}
}
