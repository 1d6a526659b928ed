using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title menu. It switches panels, drives camera transitions and keeps the chosen character in a
/// static field that outlives the scene load.
/// </summary>
public class TitleScript : MonoBehaviour 
{
	public string versionNumber; // App version number.
	public Text versionText; // Version text.
	public Animator titleCamAnim; // Animatiors for transitioning across.
	public GameObject titlePanel; // Actual title panel.
	public GameObject characterSelectPanel; // Character select panel.
	public GameObject levelSelectPanel; // Level select panel.
	public GameObject characterSelectHolder; // Holder of the character titles on the title screen.
	public static int selectedCharacter; // What character is selected.
	private bool leftMove; // Used to check if the camera is moving to the right direction when pressing Left.
	private bool rightMove; // Used to check if the camera is moving to the right direction when pressing Right.
	private Vector3 newPos; // New position for the character that will be chosen.
	public GameObject leftArrowButton; // Left arrow button visible on Character Select panel.
	public GameObject rightArrowButton; // Right arrow button visible on Character Select panel.
	public GameObject georgeText;
	public GameObject hankText;
	public GameObject rubyText;
	public GameObject toddText;
	public GameObject nickText;
	public GameObject sandyText;

	void Start()
	{
		// Resetting time scale.
		Time.timeScale = 1;

		// Set version text to value given.
		versionText.text = "v" + versionNumber;

		ResetPanels ();

		// Setting visible panel to title.
		titlePanel.SetActive (true);

		newPos = characterSelectHolder.transform.position;

		selectedCharacter = 1;

		// Reset text for first character selected.
		ResetTexts ();
	}

	void Update()
	{
		// Lerp characters on title screen into moving to a new position based on which was chosen.
		characterSelectHolder.transform.position = Vector3.Lerp (characterSelectHolder.transform.position, newPos, 5 * Time.deltaTime);

		// Arrow button management.
		if (selectedCharacter > 1)
		{
			leftArrowButton.SetActive (true);
		}
		
		else
		{
			leftArrowButton.SetActive (false);
		}
			
		if (selectedCharacter < 6)
		{
			rightArrowButton.SetActive (true);
		}
		
		else
		{
			rightArrowButton.SetActive (false);
		}
	}

	// Move camera to the character selecting area.
	public void CharacterSelect()
	{
		titleCamAnim.SetTrigger ("CharacterSelect");

		ResetPanels ();

		characterSelectPanel.SetActive (true);

		// Selection resets to 1, and the holder and name texts go back to the first character.
		newPos.z += 10 * (selectedCharacter - 1);
		selectedCharacter = 1;
		ResetTexts ();
	}

	// Move camera back to the title menu area.
	public void BackToTitle()
	{
		titleCamAnim.SetTrigger ("BackToTitle");

		ResetPanels ();

		titlePanel.SetActive (true);
	}

	// Move camera from the character select area to the level select area.
	public void CharToLevel()
	{
		titleCamAnim.SetTrigger ("CharacterToLevel");

		ResetPanels ();

		levelSelectPanel.SetActive (true);
	}

	// Move camera from the level select area back to the character select area.
	public void LevelToCharacter()
	{
		titleCamAnim.SetTrigger ("LevelToCharacter");

		ResetPanels ();

		characterSelectPanel.SetActive (true);
	}

	private void ResetPanels()
	{
		characterSelectPanel.SetActive (false);

		titlePanel.SetActive (false);

		levelSelectPanel.SetActive (false);
	}


	// Move the characters right one selection for character select.
	public void MoveCharLeft()
	{
		newPos.z -= 10;
		selectedCharacter ++;
		ResetTexts ();
		Debug.Log (selectedCharacter);
	}

	// Move the characters left one selection for character select.
	public void MoveCharRight()
	{
		newPos.z += 10;
		selectedCharacter --;
		ResetTexts ();
		Debug.Log (selectedCharacter);
	}

	// Reset texts of the characters being on or off.
	private void ResetTexts()
	{
		// Resetting all.
		georgeText.SetActive (false);
		hankText.SetActive (false);
		rubyText.SetActive (false);
		toddText.SetActive (false);
		nickText.SetActive (false);
		sandyText.SetActive (false);

		// Setting based on which character is selected.
		if (selectedCharacter == 1)
		{
			georgeText.SetActive (true);
		}
		
		if (selectedCharacter == 2)
		{
			hankText.SetActive (true);
		}
		
		if (selectedCharacter == 3)
		{
			rubyText.SetActive (true);
		}
		
		if (selectedCharacter == 4)
		{
			toddText.SetActive (true);
		}
		
		if (selectedCharacter == 5)
		{
			nickText.SetActive (true);
		}
		
		if (selectedCharacter == 6)
		{
			sandyText.SetActive (true);
		}
	}
}
