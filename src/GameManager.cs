/*
 * Runs the game flow for a sprint, a hurdles race, two throwing events and a podium scene. Button
 * handlers start coroutines that show a loading panel, call ClearAll to hide every camera, light,
 * panel and event root, enable what the chosen event needs, then call the matching Start method to
 * spawn players. eventType and currentPlayer, set by those Start methods, route later taps, jumps
 * and throws to the active player's component. Best times and distances live in PlayerPrefs, are
 * mirrored in the best fields, and are updated by RaceEnd and ThrowEnded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// When true, Start leaves cameras, lights, panels and event roots as the scene has them and
	/// does not record the throw cameras' starting transforms; the PlayerPrefs defaults are still
	/// written.
	/// </summary>
	public bool testing;
	public bool raceStarted;
	public bool raceFinished;
	public bool resultActive;
	public bool playerFinished;
	/// <summary>
	/// Latch set by Update so the podium coroutine starts once when the finish condition first
	/// holds, instead of on every frame.
	/// </summary>
	public bool callingPodium;

	public GameObject titleCamera;
	public GameObject podiumCamera;
	public GameObject raceCamera;
	public GameObject hurdlesCamera;
	public GameObject javelarmCamera;
	public GameObject headShotCamera;

	public GameObject titleLight;
	public GameObject raceLight;
	public GameObject javelarmLight;

	public GameObject titlePanel;
	public GameObject levelPanel;
	public GameObject racePanel;
	public GameObject hurdlesJumpBtn;
	public GameObject throwPanel;
	public GameObject throwEndedPanel;
	public GameObject throwEndedButtons;
	public GameObject throwSpeedSlider;
	public GameObject throwTopResult;
	public GameObject loadingPanel;
	public GameObject podiumPanel;
	public Animator loadingPanelAnim;

	public GameObject titleEvent;
	public GameObject podiumEvent;
	public GameObject raceEvent;
	public GameObject hurdlesEvent;
	public GameObject javelarmEvent;
	public GameObject headShotEvent;

	private GameObject player;
	public GameObject racePlayerPrefab;
	public GameObject hurdlesPlayerPrefab;
	public GameObject[] racePlayers;
	public GameObject[] racePrefab;
	public GameObject[] hurdlesPlayers;
	public GameObject[] hurdlesPrefab;
	public GameObject javelarmPlayer;
	public GameObject[] javelarmPrefab;
	public GameObject headShotPlayer;
	public GameObject[] headShotPrefab;

	private GameObject failSoundClone;
	public GameObject failSoundPrefab;
	private GameObject clapSoundClone;
	public GameObject clapSoundPrefab;
	private GameObject crowdSoundClone;
	public GameObject crowdSoundPrefab;
	private GameObject beepSoundClone;
	private GameObject beepSoundClone2;
	private GameObject beepSoundClone3;
	public GameObject beepSoundPrefab;
	private GameObject gunSoundClone;
	public GameObject gunSoundPrefab;

	public Transform[] raceStartPoint;
	public Transform[] raceEndPoint;
	public Transform throwingSpawnPoint;
	public Transform throwing2SpawnPoint;

	/// <summary>
	/// One-based character numbers of the top three finishers, which StartPodium turns into
	/// racePrefab indexes by subtracting one; 0 means not yet assigned, and StartRace and
	/// StartHurdles reset all three to 0.
	/// </summary>
	public int firstPlace;
	public int secondPlace;
	public int thirdPlace;
	public int currentThrow;

	public float raceTimeSeconds;
	public float throwDistance;
	public float bestRaceTime;
	public float bestHurdlesTime;
	public float bestJavelarmThrow;
	public float bestHeadShotThrow;
	public float throw1;
	public float throw2;
	public float throw3;

	public Transform firstPos;
	public Transform secondPos;
	public Transform thirdPos;

	public Text countDownText;
	public Text raceTime;
	public Text resultText;
	public Text bestRaceTimeText;
	public Text throwResultText;
	public Text bestJavelarmThrowText;

	/// <summary>
	/// Selects which component RunTap and Throwing call and which best value RaceEnd and ThrowEnded
	/// update; Start sets it to Main, which none of those handle.
	/// </summary>
	public string eventType;

	public RuntimeAnimatorController raceAnimator;
	public RuntimeAnimatorController hurdlesAnimator;
	public RuntimeAnimatorController opponentRaceAnimator;

	/// <summary>
	/// Starting transforms of the two throw cameras, captured in Start and restored by every
	/// ClearAll so each attempt begins from the same view.
	/// </summary>
	[HideInInspector] public Vector3 javelarmInitialPosition;
	[HideInInspector] public Quaternion javelarmInitialRotation;
	[HideInInspector] public Vector3 headShotInitialPosition;
	[HideInInspector] public Quaternion headShotInitialRotation;

	public GameObject raceHint1;
	public GameObject raceHint2;
	public GameObject raceHint3;
	public GameObject throwHint1;
	public GameObject throwHint2;
	public GameObject throwHint3;

	/// <summary>
	/// The spawned character that receives input; each Start method replaces it, so taps go to the
	/// most recently spawned player.
	/// </summary>
	public GameObject currentPlayer;
	/// <summary>
	/// ThrowEnded fails a throw whenever a collider on armCloneMask lies within deadZoneRadius of
	/// this object's position.
	/// </summary>
	public GameObject deadZone;
	public float deadZoneRadius;
	public LayerMask armCloneMask;

	/// <summary>
	/// Unless testing, shows only the title camera, light, panel and event. Missing PlayerPrefs
	/// keys are seeded before loading: the timed events use 999999 as a no-time value because lower
	/// is better, and the throw events use 0 because higher is better.
	/// </summary>
	void Start () {
		eventType = "Main";

		if(!testing){
			titleCamera.SetActive(true);
			raceCamera.SetActive(false);
			raceLight.SetActive(false);
			hurdlesCamera.SetActive(false);
			javelarmCamera.SetActive(false);
			headShotCamera.SetActive(false);
			podiumCamera.SetActive(false);

			javelarmInitialPosition = javelarmCamera.transform.position;
			javelarmInitialRotation = javelarmCamera.transform.rotation;
			headShotInitialPosition = headShotCamera.transform.position;
			headShotInitialRotation = headShotCamera.transform.rotation;

			titleLight.SetActive(true);
			raceLight.SetActive(false);
			javelarmLight.SetActive(false);

			titlePanel.SetActive(true);
			levelPanel.SetActive(false);
			racePanel.SetActive(false);
			throwPanel.SetActive(false);
			podiumPanel.SetActive(false);
			hurdlesJumpBtn.SetActive(false);

			titleEvent.SetActive(true);
			podiumEvent.SetActive(false);
			raceEvent.SetActive(false);
			hurdlesEvent.SetActive(false);
			javelarmEvent.SetActive(false);
			headShotEvent.SetActive(false);

			raceStarted = false;
		}

		if(!PlayerPrefs.HasKey("RaceBest")){
			PlayerPrefs.SetFloat("RaceBest",999999f);
		}

		if(!PlayerPrefs.HasKey("HurdlesBest")){
			PlayerPrefs.SetFloat("HurdlesBest",999999f);
		}

		if(!PlayerPrefs.HasKey("JavelarmBest")){
			PlayerPrefs.SetFloat("JavelarmBest",0f);
		}

		if(!PlayerPrefs.HasKey("HeadShotBest")){
			PlayerPrefs.SetFloat("HeadShotBest",0f);
		}

		bestRaceTime = PlayerPrefs.GetFloat("RaceBest");
		bestHurdlesTime = PlayerPrefs.GetFloat("HurdlesBest");
		bestJavelarmThrow = PlayerPrefs.GetFloat("JavelarmBest");
		bestHeadShotThrow = PlayerPrefs.GetFloat("HeadShotBest");
	}

	void Update () {
		
		// The race time accumulates seconds. For example, 65.25 gives TimeSpan
		// Minutes 1, Seconds 5 and Milliseconds 250, which displays as "01:05:250".
		if(raceStarted && raceFinished == false){
			raceTimeSeconds += 1 * Time.deltaTime;
			System.TimeSpan t = System.TimeSpan.FromSeconds(raceTimeSeconds);
			string answer = string.Format("{0:00}:{1:00}:{2:000}",t.Minutes, t.Seconds, 
				t.Milliseconds);


			raceTime.text = answer;
		}

		// playerFinished plus a nonzero thirdPlace means the player is done and three finishers
		// are known. Update requests the podium as Race, so RacePodiumText fills in the time after
		// hurdles as well.
		if(playerFinished && thirdPlace != 0 && callingPodium == false){
			callingPodium = true;
			StartCoroutine(Podium("Race"));
		}
	}

	void StartRace () {
		raceEvent.SetActive(true);
		resultActive = false;
		firstPlace = 0;
		secondPlace = 0;
		thirdPlace = 0;
		raceTimeSeconds = 0;
		eventType = "Race";

		// A stored time below 99999 means a real run exists, so the hints are hidden. The unset
		// default also passes the next check and shows dashes (999999 > 999998 gives --:--:---),
		// while a best of 12.5 shows 00:12:500.
		if(bestRaceTime < 99999){
			raceHint1.SetActive(false);
			raceHint2.SetActive(false);
			raceHint3.SetActive(false);
		}

		System.TimeSpan t = System.TimeSpan.FromSeconds(bestRaceTime);
		string answer = string.Format("{0:00}:{1:00}:{2:000}",t.Minutes, t.Seconds, 
			t.Milliseconds);


		if(bestRaceTime > 999998){
			bestRaceTimeText.text = "--:--:---";
		} else {
			bestRaceTimeText.text = answer;
		}
		
		// Six lanes, so racePrefab, raceStartPoint, raceEndPoint and racePlayers need at least six
		// entries. TitleScript.selectedCharacter is one-based: selecting 3 makes lane index 2 the
		// tagged Player with PlayerScript and the player animator, and the other five get
		// RaceOpponentScript.
		for (int i = 0; i < 6; i++){
			racePlayers[i] = Instantiate(racePrefab[i], raceStartPoint[i].position, 
				raceStartPoint[i].rotation) as GameObject;
			
			if(TitleScript.selectedCharacter == i + 1){
				racePlayers[i].transform.tag = "Player";
				racePlayers[i].AddComponent<PlayerScript>();
				racePlayers[i].GetComponent<PlayerScript>().enabled = true;
				racePlayers[i].GetComponent<PlayerScript>().playerGoal = raceEndPoint[i];
				racePlayers[i].GetComponent<Animator>().runtimeAnimatorController = raceAnimator;

				currentPlayer = racePlayers[i].gameObject;
			} else {
				racePlayers[i].AddComponent<RaceOpponentScript>();
				racePlayers[i].GetComponent<RaceOpponentScript>().enabled = true;
				racePlayers[i].GetComponent<RaceOpponentScript>().opponentGoal = raceEndPoint[i];
				racePlayers[i].GetComponent<Animator>().runtimeAnimatorController = opponentRaceAnimator;
			}

			// Random.Range with int arguments excludes the maximum, so each runner gets an idle
			// variant from 1 to 4.
			racePlayers[i].GetComponent<Animator>().SetInteger("IdleNo",
				Random.Range(1,5));
		}

		// The countdown, not this method, sets raceStarted, so the timer in Update stays at zero
		// until GO.
		StartCoroutine(RaceCountDown());
	}


	void StartHurdles () {
		hurdlesEvent.SetActive(true);
		resultActive = false;
		firstPlace = 0;
		secondPlace = 0;
		thirdPlace = 0;
		raceTimeSeconds = 0;
		eventType = "Hurdles";

		// Hurdles reuse the race hints and bestRaceTimeText but test and show bestHurdlesTime.
		if(bestHurdlesTime < 99999){
			raceHint1.SetActive(false);
			raceHint2.SetActive(false);
			raceHint3.SetActive(false);
		}

		System.TimeSpan t = System.TimeSpan.FromSeconds(bestHurdlesTime);
		string answer = string.Format("{0:00}:{1:00}:{2:000}",t.Minutes, t.Seconds, 
			t.Milliseconds);


		if(bestHurdlesTime > 999998){
			bestRaceTimeText.text = "--:--:---";
		} else {
			bestRaceTimeText.text = answer;
		}
		
		for (int i = 0; i < 6; i++){
			racePlayers[i] = Instantiate(racePrefab[i], raceStartPoint[i].position, 
				raceStartPoint[i].rotation) as GameObject;
			
			if(TitleScript.selectedCharacter == i + 1){
				racePlayers[i].transform.tag = "Player";
				racePlayers[i].AddComponent<PlayerScript>();
				// In hurdles the player gets a resized BoxCollider and jump and physics values on
				// PlayerScript; the prefab must already carry a BoxCollider, and opponents keep
				// their prefab settings.
				racePlayers[i].GetComponent<BoxCollider>().center = new Vector3(0,1.36f,0);
				racePlayers[i].GetComponent<BoxCollider>().size = new Vector3(0.93f,1.35f,0.55f);
				racePlayers[i].GetComponent<PlayerScript>().enabled = true;
				racePlayers[i].GetComponent<PlayerScript>().playerGoal = raceEndPoint[i];
				racePlayers[i].GetComponent<PlayerScript>().jumpHeight = 20;
				racePlayers[i].GetComponent<PlayerScript>().jumpLength = 0.33f;
				racePlayers[i].GetComponent<PlayerScript>().rigidbodyMass = 1;
				racePlayers[i].GetComponent<PlayerScript>().downForce = 100;
				racePlayers[i].GetComponent<Animator>().runtimeAnimatorController = raceAnimator;

				currentPlayer = racePlayers[i].gameObject;
			} else {
				racePlayers[i].AddComponent<RaceOpponentScript>();
				racePlayers[i].GetComponent<RaceOpponentScript>().enabled = true;
				racePlayers[i].GetComponent<RaceOpponentScript>().opponentGoal = raceEndPoint[i];
				racePlayers[i].GetComponent<Animator>().runtimeAnimatorController = opponentRaceAnimator;
			}

			racePlayers[i].GetComponent<Animator>().SetInteger("IdleNo",
				Random.Range(1,5));
		}

		StartCoroutine(RaceCountDown());
	}

	void StartJavelarm () {
		javelarmEvent.SetActive(true);

		eventType = "Javelarm";

		// Prefab arrays are indexed by the one-based selected character minus one, so selection 1
		// spawns javelarmPrefab[0] at the throwing spawn point.
		javelarmPlayer = Instantiate(javelarmPrefab[TitleScript.selectedCharacter -1], throwingSpawnPoint.position, 
				throwingSpawnPoint.rotation) as GameObject;

		currentPlayer = javelarmPlayer;

		// Hints stay visible only until a throw distance above zero has been stored.
		if(bestJavelarmThrow > 0){
			throwHint1.SetActive(false);
			throwHint2.SetActive(false);
			throwHint3.SetActive(false);
		}
	}

	void StartHeadShot () {
		headShotEvent.SetActive(true);

		eventType = "HeadShot";

		// Head shot spawns at its own point, throwing2SpawnPoint, but shares the throw hints with
		// Javelarm.
		headShotPlayer = Instantiate(headShotPrefab[TitleScript.selectedCharacter -1], throwing2SpawnPoint.position, 
			throwing2SpawnPoint.rotation) as GameObject;

		currentPlayer = headShotPlayer;

		if(bestHeadShotThrow > 0){
			throwHint1.SetActive(false);
			throwHint2.SetActive(false);
			throwHint3.SetActive(false);
		}
	}

	/// <summary>
	/// Reached from the Podium coroutine after its ClearAll has reset resultActive, so the three
	/// figures are spawned once per podium. Each place value must lie in 1..racePrefab.Length. The
	/// winner gets the Winner trigger with idle 0, the others a random idle.
	/// </summary>
	void StartPodium () {
		podiumEvent.SetActive(true);
		loadingPanel.SetActive(false);

		if(!resultActive){
			resultActive = true;

			GameObject winner = Instantiate(racePrefab[firstPlace - 1], firstPos.position, 
				firstPos.rotation) as GameObject;
			winner.GetComponent<Animator>().SetTrigger("Winner");
			winner.GetComponent<Animator>().SetInteger("IdleNo",0);

			GameObject second = Instantiate(racePrefab[secondPlace - 1], secondPos.position, 
				secondPos.rotation) as GameObject;
			second.GetComponent<Animator>().SetInteger("IdleNo",
				Random.Range(1,5));

			GameObject third = Instantiate(racePrefab[thirdPlace - 1], thirdPos.position, 
				thirdPos.rotation) as GameObject;
			third.GetComponent<Animator>().SetInteger("IdleNo",
				Random.Range(1,5));
		}
	}

	/// <summary>
	/// Buttons start coroutines by name, so each string must stay equal to its private method's
	/// name; the compiler does not check a mismatch.
	/// </summary>
	public void ButtonRaceStart () {
		StartCoroutine("RaceStart");
	}

	public void ButtonHurdlesStart () {
		StartCoroutine("HurdlesStart");
	}

	public void ButtonJavelarmStart () {
		StartCoroutine("JavelarmStart");
	}

	/// <summary>
	/// Restarts the current throw event; any eventType other than Javelarm or HeadShot does
	/// nothing.
	/// </summary>
	public void ThrowReset () {
		if(eventType == "Javelarm"){
			StartCoroutine("ResetJavelarm");
		} else if (eventType == "HeadShot"){
			StartCoroutine("ResetHeadShot");
		}
	}

	public void ButtonHeadShotStart () {
		StartCoroutine("HeadShotStart");
	}

	/// <summary>
	/// Every start and reset coroutine follows the same four-second pattern: show the loading
	/// panel, wait 1s, ClearAll and enable the event's light and panels behind it, wait 1s, trigger
	/// the Loaded animation and enable the camera, spawn through the Start method, then hide the
	/// panel after 2s.
	/// </summary>
	private IEnumerator RaceStart () {
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		raceLight.SetActive(true);
		racePanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		loadingPanelAnim.SetTrigger("Loaded");
		raceCamera.SetActive(true);

		StartRace();

		yield return new WaitForSeconds(2f);
		
		loadingPanel.SetActive(false);
	}

	private IEnumerator HurdlesStart () {
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		raceLight.SetActive(true);
		racePanel.SetActive(true);
		hurdlesJumpBtn.SetActive(true);

		yield return new WaitForSeconds(1f);

		loadingPanelAnim.SetTrigger("Loaded");
		hurdlesCamera.SetActive(true);

		StartHurdles();

		yield return new WaitForSeconds(2f);
		
		loadingPanel.SetActive(false);
	}

	private IEnumerator JavelarmStart () {
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		javelarmLight.SetActive(true);
		throwPanel.SetActive(true);
		throwSpeedSlider.SetActive(true);
		throwTopResult.SetActive(true);

		yield return new WaitForSeconds(1f);

		loadingPanelAnim.SetTrigger("Loaded");
		javelarmCamera.SetActive(true);
		
		StartJavelarm();

		yield return new WaitForSeconds(2f);
		
		loadingPanel.SetActive(false);
	}

	private IEnumerator ResetJavelarm () {
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		// Removes the previous thrower before respawning; one object tagged PlayerBody and one
		// tagged Player must exist, since FindGameObjectWithTag returns null when none is found.
		Destroy(GameObject.FindGameObjectWithTag("PlayerBody").gameObject);
		Destroy(GameObject.FindGameObjectWithTag("Player").gameObject);
		
		// Follow damping is set to zero before the camera is re-enabled at its restored transform.
		javelarmCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = 0;
		
		javelarmLight.SetActive(true);
		
		throwPanel.SetActive(true);
		throwSpeedSlider.SetActive(true);
		throwTopResult.SetActive(true);

		yield return new WaitForSeconds(1f);

		loadingPanelAnim.SetTrigger("Loaded");
		javelarmCamera.SetActive(true);
		
		StartJavelarm();

		yield return new WaitForSeconds(2f);

		loadingPanel.SetActive(false);
	}

	private IEnumerator ResetHeadShot () {
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		Destroy(GameObject.FindGameObjectWithTag("PlayerBody").gameObject);
		Destroy(GameObject.FindGameObjectWithTag("Player").gameObject);

		headShotCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = 0;
		
		// The head shot event has no light of its own and reuses javelarmLight, as HeadShotStart
		// does.
		javelarmLight.SetActive(true);
		
		throwPanel.SetActive(true);
		throwSpeedSlider.SetActive(true);
		throwTopResult.SetActive(true);

		yield return new WaitForSeconds(1f);

		loadingPanelAnim.SetTrigger("Loaded");
		headShotCamera.SetActive(true);
		
		StartHeadShot();

		yield return new WaitForSeconds(2f);

		loadingPanel.SetActive(false);
	}


	private IEnumerator HeadShotStart () {
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		javelarmLight.SetActive(true);
		throwPanel.SetActive(true);
		throwSpeedSlider.SetActive(true);
		throwTopResult.SetActive(true);

		yield return new WaitForSeconds(1f);

		loadingPanelAnim.SetTrigger("Loaded");
		headShotCamera.SetActive(true);
		
		StartHeadShot();

		yield return new WaitForSeconds(2f);
		
		loadingPanel.SetActive(false);
	}

	/// <summary>
	/// The parameter hides the eventType field. After a 3s pause it runs the same loading pattern
	/// as the start coroutines, fills the result text only for Race and requests an ad before the
	/// podium camera appears.
	/// </summary>
	public IEnumerator Podium (string eventType) {
		yield return new WaitForSeconds(3f);
		loadingPanel.SetActive(true);

		yield return new WaitForSeconds(1f);

		ClearAll();
		podiumPanel.SetActive(true);

		if(eventType == "Race"){
			RacePodiumText();
		}

		Advert();

		yield return new WaitForSeconds(1f);
	
		loadingPanelAnim.SetTrigger("Loaded");
		podiumCamera.SetActive(true);

		StartPodium();

		yield return new WaitForSeconds(2f);
		
		loadingPanel.SetActive(false);
	}

	private void RacePodiumText () {
		System.TimeSpan t = System.TimeSpan.FromSeconds(raceTimeSeconds);
		string answer = string.Format("{0:00}:{1:00}:{2:000}",t.Minutes, t.Seconds, 
			t.Milliseconds);


		resultText.text = "Time: " + answer;
	}

	/// <summary>
	/// Hides every camera, light, panel and event root so callers only enable what their scene
	/// uses, and moves both throw cameras back to the transforms saved in Start. Resetting
	/// resultActive lets StartPodium spawn figures again.
	/// </summary>
	void ClearAll () {
		titleCamera.SetActive(false);
		raceCamera.SetActive(false);

		javelarmCamera.SetActive(false);
		hurdlesCamera.SetActive(false);
		headShotCamera.SetActive(false);
		podiumCamera.SetActive(false);

		throwEndedPanel.SetActive(false);
		throwEndedButtons.SetActive(false);

		javelarmCamera.transform.position = javelarmInitialPosition;
		javelarmCamera.transform.rotation = javelarmInitialRotation;

		headShotCamera.transform.position = headShotInitialPosition;
		headShotCamera.transform.rotation = headShotInitialRotation;

		titleLight.SetActive(false);
		raceLight.SetActive(false);
		javelarmLight.SetActive(false);
		
		titlePanel.SetActive(false);
		levelPanel.SetActive(false);
		racePanel.SetActive(false);
		throwPanel.SetActive(false);
		podiumPanel.SetActive(false);
		hurdlesJumpBtn.SetActive(false);

		titleEvent.SetActive(false);
		raceEvent.SetActive(false);
		hurdlesEvent.SetActive(false);
		javelarmEvent.SetActive(false);
		headShotEvent.SetActive(false);
		podiumEvent.SetActive(false);

		resultActive = false;
	}

	 /// <summary>
	 /// Timeline from the call: blank for 3s, then 3, 2 and 1 one second apart, each with a beep
	 /// destroyed after 2s. GO at 6s starts the timer and plays the gun (kept 2s) and crowd (kept
	 /// 30s) sounds, and the text clears at 8s.
	 /// </summary>
	 private IEnumerator RaceCountDown (){
		countDownText.text = string.Empty;
		yield return new WaitForSeconds(3f);

		countDownText.text = "3";
		beepSoundClone = Instantiate(beepSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyObject(beepSoundClone, 2f));

		yield return new WaitForSeconds(1f);

		countDownText.text = "2";
		beepSoundClone2 = Instantiate(beepSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyObject(beepSoundClone2, 2f));

		yield return new WaitForSeconds(1f);

		countDownText.text = "1";
		beepSoundClone3 = Instantiate(beepSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyObject(beepSoundClone3, 2f));

		yield return new WaitForSeconds(1f);

		countDownText.text = "GO";
		raceStarted = true;

		gunSoundClone = Instantiate(gunSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		crowdSoundClone = Instantiate(crowdSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyObject(gunSoundClone, 2f));
		StartCoroutine(DestroyObject(crowdSoundClone, 30f));

		yield return new WaitForSeconds(2f);
		countDownText.text = string.Empty;
	}

	/// <summary>
	/// Saves a time only when it beats the best for the current event, lower being better: 14.2
	/// against the default 999999 becomes the new RaceBest. In any other event nothing is saved.
	/// </summary>
	public void RaceEnd () {
		
		if(raceTimeSeconds < bestRaceTime && eventType == "Race"){
			PlayerPrefs.SetFloat("RaceBest",raceTimeSeconds);
			bestRaceTime = raceTimeSeconds;
		} else if (raceTimeSeconds < bestHurdlesTime && eventType == "Hurdles"){
			PlayerPrefs.SetFloat("HurdlesBest",raceTimeSeconds);
			bestHurdlesTime = raceTimeSeconds;
		}
	}

	/// <summary>
	/// Decides a throw's outcome and fills the result panel. The clap sound and ad request come
	/// before the outcome is known, so they also happen for failed throws.
	/// </summary>
	public void ThrowEnded (float armDistance, bool failed) {
		
		// A collider on armCloneMask inside the dead zone overrides the caller's failed flag.
		Collider[] hitColliders = Physics.OverlapSphere(deadZone.transform.position, deadZoneRadius, armCloneMask);
		
		if(hitColliders.Length > 0){
			failed = true;
		}
		
		throwEndedPanel.SetActive(true);
		throwEndedButtons.SetActive(true);
		throwSpeedSlider.SetActive(false);
		throwTopResult.SetActive(false);

		clapSoundClone = Instantiate(clapSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyObject(clapSoundClone,10f));

		Advert();

		// A negative distance also counts as a failure.
		if(armDistance < 0 ){
			failed = true;
		}

		// Failed throws keep the stored best and show it in white, and the early return skips any
		// save. Any event other than Javelarm shows the head shot best here.
		if(failed){
			throwResultText.text = "FAILED";

			if(eventType == "Javelarm"){
				bestJavelarmThrowText.text = "Best: " + System.Math.Round(bestJavelarmThrow,2) + "m";
				bestJavelarmThrowText.color = Color.white;
			} else {
				bestJavelarmThrowText.text = "Best: " + System.Math.Round(bestHeadShotThrow,2) + "m";
				bestJavelarmThrowText.color = Color.white;
			}

			return;
		} else {
			// Higher is better: for 23.456 against a best of 20, the new value is saved and both
			// texts read 23.46m, with the best in yellow. bestJavelarmThrowText serves both throw
			// events.
			if(eventType == "Javelarm"){
				if(armDistance > bestJavelarmThrow){
					PlayerPrefs.SetFloat("JavelarmBest",armDistance);
					bestJavelarmThrow = armDistance;
					bestJavelarmThrowText.text = "Best: " + System.Math.Round(armDistance,2) + "m";
					bestJavelarmThrowText.color = Color.yellow;
				} else {
					bestJavelarmThrowText.text = "Best: " + System.Math.Round(bestJavelarmThrow,2) + "m";
					bestJavelarmThrowText.color = Color.white;
				}
			} else if (eventType == "HeadShot"){
				if(armDistance > bestHeadShotThrow){
					PlayerPrefs.SetFloat("HeadShotBest",armDistance);
					bestHeadShotThrow = armDistance;
					bestJavelarmThrowText.text = "Best: " + System.Math.Round(armDistance,2) + "m";
					bestJavelarmThrowText.color = Color.yellow;
				} else {
					bestJavelarmThrowText.text = "Best: " + System.Math.Round(bestHeadShotThrow,2) + "m";
					bestJavelarmThrowText.color = Color.white;
				}
			}

			throwResultText.text = System.Math.Round(armDistance,2) + "m";
		}
	}

	/// <summary>
	/// Asks the AdmobAd singleton to load an interstitial ad whenever a podium or a throw result
	/// appears.
	/// </summary>
	void Advert () {
		AdmobAd.Instance().LoadInterstitialAd();
		Debug.Log("Advert");
	}

	public void Failed () {
		failSoundClone = Instantiate(failSoundPrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyObject(failSoundClone, 2f));
	}

	/// <summary>
	/// Delayed destroy used for every sound clone; each coroutine keeps its own reference, so
	/// reassigning a clone field does not cancel an earlier removal.
	/// </summary>
	IEnumerator DestroyObject(GameObject killObject, float killTime){
		yield return new WaitForSeconds(killTime);
		Destroy(killObject);
	}

	/// <summary>
	/// Routes the run-tap button to the component on currentPlayer that matches eventType; in Main
	/// nothing happens.
	/// </summary>
	public void RunTap () {
		if(eventType == "Race" || eventType == "Hurdles"){
			currentPlayer.GetComponent<PlayerScript>().RunTapping();
		} else if (eventType == "Javelarm"){
			currentPlayer.GetComponent<JavelinScript>().RunTapping();
		} else if (eventType == "HeadShot"){
			currentPlayer.GetComponent<HeadShotScript>().RunTapping();
		}
	}

	/// <summary>
	/// Needs a PlayerScript on currentPlayer, which only the race and hurdles events provide; only
	/// HurdlesStart enables the jump button.
	/// </summary>
	public void RaceJump () {
		currentPlayer.GetComponent<PlayerScript>().JumpBody();
	}

	/// <summary>
	/// Throw input is ignored outside the two throw events.
	/// </summary>
	public void Throwing () {	
		if(eventType == "Javelarm"){
			currentPlayer.GetComponent<JavelinScript>().Throw();
		} else if (eventType == "HeadShot"){
			currentPlayer.GetComponent<HeadShotScript>().Throw();
		}
	}
}
