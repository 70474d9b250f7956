/*
 * Tracks the sub's depth, which creeps back toward 95 every two seconds and drops when the player
 * finishes words and sentences, and drives the depth gauge, sea floor and background colour from
 * it each frame. Before play starts, and again after a loss or a win, Update expects the words
 * "start" or "restart" typed one letter at a time, counting progress in letterNumber. GameOver and
 * Win share the GAMEOVER flag, so whichever runs first shows its panel and locks out the other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameScript : MonoBehaviour
{
	public Image Water;
	public GameObject gameOver;
	public GameObject gameWin;
	public Text resText;
	public Text winTxt;
	public Text loseTxt;
	public Text startText;

	private char letter;
	private float depth = 95f;
	private string restart = "restart";
	private string start = "start";
	private int letterNumber;
	public bool GAMEOVER;
	public bool GAMESTARTED;


	private AudioSource GameOverSound;
	private AudioSource GameWinSound;
	private AudioSource MusicSound;
	private AudioSource LlamaSound;

	public bool introMode = true;

	private Camera cam;
	public Sprite[] fishes;
	public AudioClip[] fishSounds;
	public Animation fishAnim;
	private Text depthGuage;
	private GameObject seaFloor;
	private Animator seaFloorWindow;

	// Start is called before the first frame update
	void Start()
	{
		seaFloorWindow = GameObject.Find("SeaFloorWindow").GetComponent<Animator>();
		seaFloor = GameObject.Find("SeaFloor");
		depthGuage = GameObject.Find("DEPTH").GetComponent<Text>();
		cam = FindObjectOfType<Camera>();
		// Sink is started here once and then keeps itself going through Invoke.
		letter = restart[0];
		Sink();
		GameOverSound = transform.Find("GameOver").GetComponent<AudioSource>();
		GameWinSound = transform.Find("GameWin").GetComponent<AudioSource>();
	}

	public void Rise(int amount = 5)
	{
		// The fish index is round(depth / 10) - 1, using banker's rounding and the depth before
		// this rise; at depth 95, round(9.5) is 10, giving index 9, the "Big" case.
		GameObject.Find("Fish").GetComponent<Image>().sprite = fishes[(int)System.Math.Round(depth / 10f) - 1];
		GameObject.Find("Fish").GetComponent<AudioSource>().clip = fishSounds[(int)System.Math.Round(depth / 10f) - 1];
		GameObject.Find("Fish").GetComponent<AudioSource>().Play();
		if ((int)System.Math.Round(depth / 10f) - 1 == 9)
		{
			GameObject.Find("Fish").GetComponent<Animator>().SetBool("Big", true);
		}
		else
		{
			GameObject.Find("Fish").GetComponent<Animator>().SetBool("Big", false);
		}

		depth -= amount;
	}

	public void Sink()
	{
		// Depth only grows while below 95, so from 94.5 one tick reaches exactly 95 and further
		// ticks leave it there.
		if (depth < 95)
		{
			depth += .5f;
		}
		Invoke("Sink", 2f);
	}

	public void GameOver()
	{
		if (!GAMEOVER)
		{
			print("Game Over");
			// Resetting letterNumber lets Update count "restart" from its first letter.
			letterNumber = 0;
			GameOverSound.Play();
			GAMEOVER = true;
			gameOver.SetActive(true);
			// resText now points at the losing panel's text, so the typed "restart" letters appear
			// there.
			resText = loseTxt;
		}
	}
	public void Win()
	{
		if (!GAMEOVER)
		{
			letterNumber = 0;
			GameWinSound.Play();
			GAMEOVER = true;
			gameWin.SetActive(true);
			resText = winTxt;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!GAMESTARTED)
		{
			if (letterNumber < start.Length)
			{
				if (Input.inputString == start[letterNumber].ToString())
				{
					letterNumber++;
					startText.text += Input.inputString;
				}
			}
			else
			{
				// This branch runs on the frame after the last letter of "start" matches.
				GameObject.Find("StartScreen").SetActive(false);
				GAMESTARTED = true;
				FindObjectOfType<TypingHandler>().FirstTimeInit();
				letterNumber = 0;
			}
		}
		else if (GAMEOVER && Input.anyKeyDown)
		{
			if (letterNumber < restart.Length)
			{
				if (Input.inputString == restart[letterNumber].ToString())
				{
					letterNumber++;
					resText.text += Input.inputString;
				}
			}
			else
			{
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			}
		}
		else if (!GAMEOVER && GAMESTARTED)
		{
			depthGuage.text = depth + " FT";
			// Shifts from green to red as depth grows; depth 95 gives (0.95, 0.05, 0).
			depthGuage.color = new Color(depth / 100, 1 - depth / 100, 0);

			seaFloorWindow.SetFloat("Depth", depth);

			if (depth > 94)
			{
				seaFloor.SetActive(true);
			}
			else
			{
				seaFloor.SetActive(false);
			}

			// With t at 1 the Lerp returns the target colour outright; depth 95 gives (0, 0.05,
			// 0.2875), a dark blue.
			cam.backgroundColor = Color.Lerp(cam.backgroundColor, new Color(0f, 1-(0.01f * depth), 1-(0.0075f * depth)), 1f);
		}
	}
}
