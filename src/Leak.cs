/*
 * Models one leak that the player plugs by holding its key, with leaks kept in a pool by
 * LeakHandler. Update sets Leaking from whether that key is held, and three self-rescheduling
 * Invoke loops read it: CoolDown counts timerCoolDown down every 0.1 s, progressTimer advances
 * plug progress every 0.5 s while the leak is held, and CheckForLeaks floods or drains the water
 * once a second. When progress reaches 1 the leak deactivates, returns itself to the pool and asks
 * for a new leak.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leak : MonoBehaviour
{
	public bool Leaking;

	public LeakHandler leakHandler;
	public TypingHandler typeHandler;

	public string Key;
	public KeyCode mainKey;
	public bool SpecialKey;

	private float timeOut;
	private float interval;
	private float pluggedValue;

	private int timerCoolDown;
	public Image visual;
	public Image timer;
	public Text indicator;

	private AudioSource leakingSound;
	private AudioSource plug;

	private bool plugging = false;

	void Awake()
	{
		typeHandler = FindObjectOfType<TypingHandler>();
		leakingSound = GetComponent<AudioSource>();
		plug = GameObject.Find("Plug").GetComponent<AudioSource>();

	}


	// Start is called before the first frame update
	void Start()
	{
		// Special leaks keep their preset Key and use mainKey instead.
		if (!SpecialKey)
			Key = typeHandler.FindSpareLetter();

		indicator.text = Key;
		CoolDown();
		CheckForLeaks();
		progressTimer();
	}

	public void Init()
	{
		if (!SpecialKey)
			Key = typeHandler.FindSpareLetter();

		indicator.text = Key;

		pluggedValue = 0;
		// The int overload gives 5 to 19; timeOut 10 makes interval 0.1, so about ten held ticks
		// plug the leak.
		timeOut = Random.Range(5, 20);
		interval = 1 / timeOut;
		playLeak();
		Leaking = true;
	}

	void progressTimer()
	{
		if (!Leaking && gameObject.activeInHierarchy && timerCoolDown == 0)
		{
			// Five 0.1 s cooldown ticks gate the next step.
			timerCoolDown = 5;
			if (pluggedValue >= 1)
			{
				gameObject.SetActive(false);
				Leaking = false;
				leakHandler.AddLeak(this);
				leakHandler.NewLeak();
			}
			// The fill is shown before the increment, so it lags progress by one step.
			timer.fillAmount = 1 - pluggedValue;
			pluggedValue += interval;
		}
		Invoke("progressTimer", .5f);
	}

	void CoolDown()
	{
		if (timerCoolDown > 0)
		{
			timerCoolDown--;
		}

		Invoke("CoolDown", .1f);
	}

	// Update is called once per frame
	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			KeyCode key;
			if (SpecialKey)
			{
				key = mainKey;
			}
			else
			{
				// Key comes from FindSpareLetter in upper case, so "A" parses to KeyCode.A.
				key = (KeyCode)System.Enum.Parse(typeof(KeyCode), Key);
			}
			if (Input.GetKey(key))
			{
				if (!plugging)
				{
					plugging = true;
					plug.Play();
				}
				stopLeak();
				Leaking = false;
				visual.enabled = false;
				indicator.color = new Color(1f, 1f, 1f, .1f);
			}
			else
			{
				playLeak();
				plugging = false;
				Leaking = true;
				visual.enabled = true;
				indicator.color = new Color(1f, 1f, 1f, 1f);
			}
		}
		else
		{
			Leaking = false;
			plugging = false;
		}
	}

	void playLeak()
	{
		// Checked before Update flips Leaking, so the sound starts only on a change from plugged
		// to leaking, not every frame.
		if (!Leaking)
		{
			leakingSound.Play();
		}
	}
	void stopLeak()
	{
		if (Leaking)
		{
			leakingSound.Stop();
		}

	}

	/// <summary>
	/// Keeps rescheduling while the leak is back in the pool, so its flood checks resume when it is
	/// picked again.
	/// </summary>
	void CheckForLeaks()
	{
		if (gameObject.activeInHierarchy)
		{
			if (Leaking)
			{
				leakHandler.Flood();
			}
			else
			{
				leakHandler.DrainWater();
			}
		}
		Invoke("CheckForLeaks", 1f);
	}
}
