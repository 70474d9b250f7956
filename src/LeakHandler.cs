/*
 * Moves leaks between an idle pool (leaks) and activeLeaks, with at most MaxLeaks active.
 * StartLeaks, started three seconds after firstLeak, opens new leaks at random 5–19 s gaps until
 * MaxLeaks have been opened. Flood and DrainWater, called by each leak once a second, move the
 * water image, and Flood reports game over once the level reaches -15.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeakHandler : MonoBehaviour
{
	public GameScript gs;
	public List<Leak> leaks;
	private List<Leak> activeLeaks;

	private int totalLeaks;
	private int MaxLeaks = 2;

	public Image Water;
	private AudioSource NewLeakSound;

	private float waterLevel = -100f;
	public int leakCount;

	void Start()
	{
		activeLeaks = new List<Leak>();
		NewLeakSound = transform.Find("NewLeak").GetComponent<AudioSource>();
	}

	public void AddLeak(Leak lk)
	{
		leaks.Add(lk);
		activeLeaks.Remove(lk);
	}

	public void NewLeak()
	{
		if (activeLeaks.Count < MaxLeaks)
		{
			NewLeakSound.Play();
			// Picks a random idle leak; Init then gives it a fresh key and timer.
			Leak lk = leaks[Random.Range(0, leaks.Count)];
			activeLeaks.Add(lk);
			leaks.Remove(lk);
			lk.gameObject.SetActive(true);
			lk.Init();
		}
	}

	public void firstLeak()
	{
		Invoke("StartLeaks", 3f); 
	}

	public void StartLeaks()
	{
		if(totalLeaks < MaxLeaks)
		{
			totalLeaks++;
			NewLeak();
			Invoke("StartLeaks", Random.Range(5, 20));
		}
	}

	public void Flood()
	{
		if (waterLevel < -15)
		{
			// The position is set before the step, so it trails waterLevel by one call; from -100,
			// 43 calls reach -14 and the next call ends the game.
			Water.rectTransform.localPosition = new Vector2(0, waterLevel*6);
			waterLevel += 2;
		}
		else
		{
			gs.GameOver();
		}
	}

	public void DrainWater()
	{
		// Drains one unit per call and stops at -95.
		if (waterLevel > -95)
		{
			waterLevel -= 1;
			Water.rectTransform.localPosition = new Vector2(0, waterLevel*6);
		}
	}
}
