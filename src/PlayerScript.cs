using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Player-controlled runner. Speed rises by a fixed step per tap and decays by a percentage every
/// 0.1 seconds, so steady tapping settles at a balance point.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public Button button1;
	public Button button2;
	public Slider speedSlider;
	public float speed; // Current speed.
	public float speedMultiplier = 0.03f; // How much tapping increases speed by.
	public float speedDecreaser = 0.02f; // How much over time speed decreases.
	public bool leftActive; // Which button is currently in use.
	public Transform playerGoal; // Where the player looks at.
	private Animator anim;
	private BoxCollider boxCollider;
	public GameObject lowerBody;
	public float jumpHeight; // Force for jump.
	public float jumpLength; // How long the jump will last.
	public float rigidbodyMass; // Mass of the jump body.
	public float downForce; // Constant force to keep body down.
	public bool jumping; // If player is jumping.
	private GameObject upperBodyClone; // Upperbody clone while jumping.
	private Transform bodyJnt;
	private int playerNumber; // What number this player is.
	public int tapCount; // How many times the player has tapped the screen.
	public Text tapCountText; // How many taps text.
	public int timeSteps; // What step the player is on.
	private GameObject gameManager;

	/// <summary>
	/// Player number stays 0 if the clone name matches none of the six racers, and 0 is also the
	/// "empty" value for the place slots.
	/// </summary>
	void Start()
	{
		speed = 0;
		tapCount = 0;
		// Finding slider.
		speedSlider = GameObject.Find ("SpeedSlider").GetComponent<Slider> ();

		leftActive = true;// Setting button 1 active.

		anim = GetComponent<Animator> ();

		boxCollider = GetComponent <BoxCollider> ();

		gameManager = GameObject.Find ("GameManager");

		bodyJnt = transform.Find ("Root_jnt/Hips_jnt/Body_jnt");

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

	/// <summary>
	/// Runs every 0.1 s once the race starts. With speed 1 and speedDecreaser 0.02, speed drops to
	/// 0.98 after one tick and to about 0.82 after ten ticks.
	/// </summary>
	void SpeedDecreaser()
	{
		// A hurdle hit can push speed below zero, and this branch clamps it back to 0.
		if (speed > 0)
		{
			// Decrease speed by a percentage.
			speed -= speedDecreaser * speed;
		}

		else if (speed <= 0)
		{
			// Reset speed at 0.
			speed = 0;
		}

		// Add value to speed converter.
		anim.SetFloat ("Speed", speed);
	}

	// Add speed multiplier on tapping.
	public void RunTapping()
	{
		// Check for race.
		if (leftActive == true && 
			gameManager.GetComponent<GameManager>().raceStarted == true && 
			gameManager.GetComponent<GameManager>().raceFinished == false)
		{
			// Only the left button adds speed, because leftActive is set true in Start and never
			// changed here.
			speed += speedMultiplier;
		}
	}

	void Update()
	{
		if (gameManager.GetComponent<GameManager>().raceStarted == true && 
			gameManager.GetComponent<GameManager>().raceFinished == false)
		{
			// The "Started" flag guards InvokeRepeating so the decay timer is scheduled once, not
			// every frame.
			if (anim.GetBool ("Started") == false)
			{
				anim.SetBool ("Started", true);

				InvokeRepeating ("SpeedDecreaser", 0.1f, 0.1f);
			}
			
			transform.LookAt (playerGoal);

			// The clone keeps its physics-driven x and y but takes the runner's z, so it rises and
			// falls while staying level with the body.
			if (upperBodyClone)
			{
				Vector3 tempPos = transform.position;
				tempPos.x = upperBodyClone.transform.position.x;
				tempPos.y = upperBodyClone.transform.position.y;
				upperBodyClone.transform.position = tempPos;
			}
		}

		// Update slider to speed value.
		speedSlider.value = speed;
	}

	// Jump when the screen is tapped on right side.
	public void JumpBody ()
	{
		// Check if in the middle of jumping already or race has ended.
		if (jumping == false &&
			gameManager.GetComponent<GameManager>().raceStarted == true && 
			gameManager.GetComponent<GameManager>().raceFinished == false)
		{
			// The flag blocks a second jump until EndJumping clears it after jumpLength seconds.
			jumping = true;

			// The collider is off during the jump, so hurdles cannot slow the player while the
			// clone is in the air.
			boxCollider.enabled = false;

			// Instantiate a copy of the upper body.
			upperBodyClone = Instantiate (bodyJnt.gameObject) as GameObject;
			upperBodyClone.transform.position = bodyJnt.transform.position;
			upperBodyClone.transform.rotation = bodyJnt.transform.rotation;

			// Add force for jumping.
			upperBodyClone.AddComponent<Rigidbody>();
			upperBodyClone.GetComponent<Rigidbody> ().mass = rigidbodyMass;
			upperBodyClone.GetComponent<Rigidbody> ().AddForce (Vector3.up * jumpHeight, ForceMode.Impulse);

			// Add force push to have a high jump at first.
			upperBodyClone.AddComponent<ConstantForce>();
			upperBodyClone.GetComponent<ConstantForce> ().force = Vector3.down * downForce;

			upperBodyClone.transform.FindChild ("Body").gameObject.AddComponent<BoxCollider>();

			// The real upper body is hidden while the physics clone stands in for it, and
			// EndJumping shows it again.
			bodyJnt.gameObject.SetActive(false);

			// End the jumo shortly after starting.
			StartCoroutine ("EndJumping");
		}
	}

	/// <summary>
	/// The clone may already be gone if it was destroyed elsewhere, so it is checked before
	/// Destroy. The body and collider are restored in both cases.
	/// </summary>
	IEnumerator EndJumping()
	{
		yield return new WaitForSeconds (jumpLength);

		if (upperBodyClone)
		{
			Destroy (upperBodyClone.gameObject);
		}
		
		bodyJnt.gameObject.SetActive (true);

		boxCollider.enabled = true;

		jumping = false;
	}

	void OnCollisionEnter(Collision col)
	{
		// Take speed off if hing hurdles with button mash.
		if (col.transform.tag == "Hurdle")
		{
			// The player's collider is disabled mid-jump, so only a hurdle hit on the ground costs
			// 0.2 speed. This can leave speed negative until the next decay tick.
			speed -= 0.2f;
		}
	}

	void OnTriggerEnter (Collider col)
	{
		// When the player reaches the finish line.
		if (col.transform.tag == "FinishLine")
		{
			Debug.Log ("Finished");

			gameManager.GetComponent<GameManager>().playerFinished = true;
			gameManager.GetComponent<GameManager>().raceFinished = true;
			gameManager.GetComponent<GameManager>().RaceEnd();

			// Places fill in order, and the first slot still at 0 receives this racer. A player
			// number of 0 would leave the slot looking empty.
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

			// End the player.
			StartCoroutine (RaceEnd ());
		}
	}

	/// <summary>
	/// Removes the runner 20 seconds after it finishes.
	/// </summary>
	IEnumerator RaceEnd()
	{
		yield return new WaitForSeconds (20);

		Destroy (gameObject);
	}
}
