using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player-controlled thrower. Tapping builds run-up speed as in the race, the aim arrow swings up
/// and down until the throw, and the throw sends a copy of the arm from the hand toward the arrow
/// head, harder the faster the run-up.
/// </summary>
public class JavelinScript : MonoBehaviour
{
	public static bool movingUp; // Which way the arrow head moves, flipped by ArrowHead at the stops.
	public float speed; // Current speed.
	public float speedMultiplier = 0.03f; // How much tapping increases speed by.
	public float speedDecreaser = 0.02f; // How much over time speed decreases.
	public float throwForce = 30; // Force of the throw at speed 1.
	public float aimSpeed = 1.5f; // How fast the arrow head moves.
	public bool thrown; // If the throw has been made.
	public bool failed; // If the throw was released over the foul line.
	private bool throwEnded; // If the result has been given.
	private Animator anim;
	private Slider speedSlider;
	private Transform thrownJnt; // The joint that is thrown.
	private Transform handJnt; // Where the throw leaves from.
	private Transform aimArrow;
	private Transform arrowHead;
	private GameObject armClone; // Thrown copy of the joint.
	private GameObject gameManager;

	// The joint the throw copies.
	protected virtual string ThrownJoint { get { return "Root_jnt/Hips_jnt/Body_jnt/Arm_jnt"; } }

	// The flag of this thrower's own class.
	protected virtual bool MovingUp { get { return movingUp; } }

	void Start()
	{
		speed = 0;

		anim = GetComponent<Animator> ();

		gameManager = GameObject.Find ("GameManager");

		speedSlider = gameManager.GetComponent<GameManager>().throwSpeedSlider.GetComponent<Slider> ();

		thrownJnt = transform.Find (ThrownJoint);
		handJnt = transform.Find ("Root_jnt/Hips_jnt/Body_jnt/Arm_jnt/Hand_jnt");
		aimArrow = transform.Find ("AimArrow");
		arrowHead = transform.Find ("AimArrow/Head");

		InvokeRepeating ("SpeedDecreaser", 0.1f, 0.1f);
	}

	// Runs every 0.1 s.
	void SpeedDecreaser()
	{
		// Decrease speed by a percentage.
		speed -= speedDecreaser * speed;

		// Add value to speed converter.
		anim.SetFloat ("Speed", speed);
	}

	// Add speed multiplier on tapping, until the throw.
	public void RunTapping()
	{
		if (thrown == false)
		{
			speed += speedMultiplier;
		}
	}

	void Update()
	{
		// Swing the arrow head until the throw.
		if (thrown == false)
		{
			if (MovingUp)
			{
				arrowHead.position += Vector3.up * aimSpeed * Time.deltaTime;
			}

			else
			{
				arrowHead.position += Vector3.down * aimSpeed * Time.deltaTime;
			}
		}

		// Once the thrown copy comes to rest, its distance past the foul line is the result.
		else if (throwEnded == false && armClone.GetComponent<Rigidbody> ().velocity.magnitude < 0.01f)
		{
			throwEnded = true;

			gameManager.GetComponent<GameManager>().ThrowEnded (PastLine (armClone.transform.position), failed);
		}

		// Update slider to speed value.
		speedSlider.value = speed;
	}

	// How far a point lies past the foul line, along the run.
	float PastLine(Vector3 point)
	{
		return Vector3.Dot (point - gameManager.GetComponent<GameManager>().deadZone.transform.position, transform.forward);
	}

	// Throw when the throw button is pressed.
	public void Throw()
	{
		if (thrown == false)
		{
			thrown = true;

			// Released with the thrower over the foul line.
			if (PastLine (transform.position) > 0)
			{
				failed = true;

				gameManager.GetComponent<GameManager>().Failed ();
			}

			// Instantiate a copy of the thrown joint.
			armClone = Instantiate (thrownJnt.gameObject) as GameObject;
			armClone.transform.position = thrownJnt.position;
			armClone.transform.rotation = thrownJnt.rotation;
			armClone.tag = "PlayerBody";

			// Add force from the hand toward the arrow head.
			armClone.AddComponent<Rigidbody>();
			armClone.AddComponent<BoxCollider>();
			Vector3 aim = (arrowHead.position - handJnt.position).normalized;
			armClone.GetComponent<Rigidbody> ().AddForce (aim * throwForce * speed, ForceMode.Impulse);

			// The copy stands in for the real joint, and the arrow is done with.
			thrownJnt.gameObject.SetActive (false);
			aimArrow.gameObject.SetActive (false);

			// Stop the thrower.
			speed = 0;
			anim.SetFloat ("Speed", speed);
		}
	}
}
