/*
 * Drives a computer-controlled racer through the animator alone. Once the scene's GameManager
 * reports the race started, the racer faces its goal and raises the animator's Speed at a random
 * rate until it reaches 1. On entering a FinishLine trigger, it claims the first free place slot
 * on GameManager. It then brakes to zero and is destroyed 60 seconds later.
 */
using UnityEngine;
using System.Collections;

public class RaceOpponentScript : MonoBehaviour 
{
	public Transform opponentGoal;
	private Animator anim;
	public float speed;
	public int playerNumber;
	private GameObject gameManager;
	private bool finishedRace;
	/// <summary>
	/// Overwritten in Start with a random value from 0.5 to 1, which scales both acceleration and
	/// braking.
	/// </summary>
	public float handycap = 1;

	void Start()
	{
		// Zero speed.
		speed = 0;

		anim = GetComponent<Animator> ();

		// Random idle animation.
		anim.SetInteger ("IdleNo", Random.Range(1, 5));

		// Random speed.
		handycap = Random.Range(0.5f, 1);

		// Update reads this every frame, so the scene needs an object with this name that carries
		// a GameManager component.
		gameManager = GameObject.Find ("GameManager");

		finishedRace = false;

		// Setting number for which player this is.
		if (transform.name == "Zombie_Race_George(Clone)")
		{
			playerNumber = 1;
		}
		
		else if (transform.name == "Zombie_Race_Hank(Clone)")
		{
			playerNumber = 2;
		}
		
		else if (transform.name == "Zombie_Race_Ruby(Clone)")
		{
			playerNumber = 3;
		}
		
		else if (transform.name == "Zombie_Race_Todd(Clone)")
		{
			playerNumber = 4;
		}
		
		else if (transform.name == "Zombie_Race_Nick(Clone)")
		{
			playerNumber = 5;
		}
		
		else if (transform.name == "Zombie_Race_Sandy(Clone)")
		{
			playerNumber = 6;
		}
	}

	void Update()
	{
		if (gameManager.GetComponent<GameManager>().raceStarted == true)
		{
			// Only raceStarted is checked, so opponents keep running after the player finishes.
			anim.SetBool ("Started", true);

			transform.LookAt (opponentGoal);

			if (finishedRace == false)
			{
				// Adding speed in.
				if (speed < 1)
				{
					// For example, a handycap of 0.5 adds 0.05 per second, so speed reaches 1
					// after about 20 seconds; the last frame may push it slightly past 1.
					speed += 0.1f * handycap * Time.deltaTime;
				}
			}
			
			else
			{
				// Decreasing the speed, down to a stop.
				speed -= 1 * handycap * Time.deltaTime;
				// At a handycap of 1, braking from 1 takes about one second. The clamp stops the
				// subtraction from leaving speed negative.
				if (speed < 0) speed = 0;
			}
				

			// Set speed converter.
			anim.SetFloat ("Speed", speed);
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.transform.tag == "FinishLine")
		{
			// A slot holding 0 counts as unclaimed, so the first racer to arrive takes the next
			// free place.
			if (gameManager.GetComponent<GameManager>().firstPlace == 0)
			{
				anim.SetTrigger ("Winner");

				gameManager.GetComponent<GameManager>().firstPlace = playerNumber;
			}
			
			else if (gameManager.GetComponent<GameManager>().secondPlace == 0)
			{
				anim.SetTrigger ("Second");

				gameManager.GetComponent<GameManager>().secondPlace = playerNumber;
			}
			
			else if (gameManager.GetComponent<GameManager>().thirdPlace == 0)
			{
				anim.SetTrigger ("Third");

				gameManager.GetComponent<GameManager>().thirdPlace = playerNumber;
			}
			
			else
			{
				anim.SetTrigger ("Loser");
			}

			finishedRace = true;

			// End the player.
			StartCoroutine (RaceEnd ());
		}
	}

	IEnumerator RaceEnd()
	{
		yield return new WaitForSeconds (60);

		Destroy (gameObject);
	}
}
