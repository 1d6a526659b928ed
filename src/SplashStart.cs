/*
 * Waits three seconds after start, then loads the scene at build index 1.
 */
using UnityEngine;

public class SplashStart : MonoBehaviour
{
	void Start()
	{
		Invoke ("GoToMain", 3);
	}

	void GoToMain()
	{
		Application.LoadLevel (1);
	}
}
