/*
 * Chooses a title-screen animation by setting the animator's TitleAnim integer from the object's
 * exact name. Any name not listed leaves the parameter at its default value.
 */
using UnityEngine;

public class TitleZombieScript : MonoBehaviour 
{
	public string zombieName; // Name of zombie.
	private Animator anim;
	public GameObject hankWeightGround;
	public GameObject hankWeightHand;
	
	void Start()
	{
		anim = GetComponent<Animator> ();

		// Any value set in the inspector is replaced by the object's name before the comparisons
		// below.
		zombieName = transform.name;

		if (zombieName == "Zombie_Title_Hank")
		{
			anim.SetInteger ("TitleAnim", 2);
		}

		if (zombieName == "Zombie_Title_Ruby")
		{
			anim.SetInteger ("TitleAnim", 1);
		}

		if (zombieName == "Zombie_Title_Todd")
		{
			anim.SetInteger ("TitleAnim", 3);
		}

		if (zombieName == "Zombie_Title_Nick")
		{
			anim.SetInteger ("TitleAnim", 4);
		}

		if (zombieName == "Zombie_Title_George")
		{
			anim.SetInteger ("TitleAnim", 5);
		}

		if (zombieName == "Zombie_Title_Sandy")
		{
			anim.SetInteger ("TitleAnim", 6);
		}
	}

	void Update()
	{
	}
}
