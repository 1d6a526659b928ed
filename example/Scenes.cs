// Stand-in for the game's Unity scenes: built in code from blank objects (no art), with just the
// objects, names, tags, paths and fields that the scripts look up, registered by build index.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
	public const int ArmCloneLayer = 8;
	static readonly string[] zombies = { "George", "Hank", "Ruby", "Todd", "Nick", "Sandy" };

	public static void Register()
	{
		Engine.Register(0, Splash);
		Engine.Register(1, MainScene);
	}

	static void Splash()
	{
		Make("Splash", null).AddComponent<SplashStart>();
		Label("Title", Make("SplashPanel", Make("Canvas", null).transform).transform, "Splash");
	}

	static void MainScene()
	{
		GameObject managerObject = Make("GameManager", null);
		GameManager gm = managerObject.AddComponent<GameManager>();
		TitleScript title = managerObject.AddComponent<TitleScript>();
		FBHolder fb = managerObject.AddComponent<FBHolder>();
		fb.captionText = "Zombies at the games";
		fb.linkText = "Check This Out";
		fb.linkImageURL = "";
		fb.iosGameID = "";

		gm.titleCamera = Make("TitleCamera", null);
		title.titleCamAnim = gm.titleCamera.AddComponent<Animator>();
		gm.podiumCamera = Make("PodiumCamera", null);
		gm.raceCamera = Make("RaceCamera", null);
		gm.hurdlesCamera = Make("HurdlesCamera", null);
		gm.javelarmCamera = Make("JavelarmCamera", null, 100, 5, -8);
		gm.javelarmCamera.AddComponent<SmoothFollow>();
		gm.headShotCamera = Make("HeadShotCamera", null, 100, 5, 0);
		gm.headShotCamera.AddComponent<SmoothFollow>();
		gm.titleLight = Make("TitleLight", null);
		gm.raceLight = Make("RaceLight", null);
		gm.javelarmLight = Make("JavelarmLight", null);

		// The UI: each child of the canvas is a screen.
		Transform canvas = Make("Canvas", null).transform;
		gm.titlePanel = title.titlePanel = Make("TitlePanel", canvas);
		title.versionNumber = "1.0";
		title.versionText = Label("VersionText", gm.titlePanel.transform, "");
		Press("CharacterSelect", gm.titlePanel);
		Press("FBLogin", gm.titlePanel);

		title.characterSelectPanel = Make("CharacterSelectPanel", canvas);
		Transform select = title.characterSelectPanel.transform;
		title.georgeText = Label("GeorgeText", select, "George").gameObject;
		title.hankText = Label("HankText", select, "Hank").gameObject;
		title.rubyText = Label("RubyText", select, "Ruby").gameObject;
		title.toddText = Label("ToddText", select, "Todd").gameObject;
		title.nickText = Label("NickText", select, "Nick").gameObject;
		title.sandyText = Label("SandyText", select, "Sandy").gameObject;
		title.leftArrowButton = Press("MoveCharRight", title.characterSelectPanel);
		title.rightArrowButton = Press("MoveCharLeft", title.characterSelectPanel);
		Press("BackToTitle", title.characterSelectPanel);
		Press("CharToLevel", title.characterSelectPanel);

		gm.levelPanel = title.levelSelectPanel = Make("LevelPanel", canvas);
		Press("LevelToCharacter", gm.levelPanel);
		Press("ButtonRaceStart", gm.levelPanel);
		Press("ButtonHurdlesStart", gm.levelPanel);
		Press("ButtonJavelarmStart", gm.levelPanel);
		Press("ButtonHeadShotStart", gm.levelPanel);

		gm.racePanel = Make("RacePanel", canvas);
		Transform race = gm.racePanel.transform;
		gm.countDownText = Label("CountDownText", race, "");
		gm.raceTime = Label("RaceTime", race, "");
		gm.bestRaceTimeText = Label("BestRaceTime", race, "");
		Make("SpeedSlider", race).AddComponent<Slider>();
		gm.raceHint1 = Label("RaceHint1", race, "Tap RunTap to run").gameObject;
		gm.raceHint2 = Label("RaceHint2", race, "Keep tapping to keep your speed").gameObject;
		gm.raceHint3 = Label("RaceHint3", race, "RaceJump jumps the hurdles").gameObject;
		Press("RunTap", gm.racePanel);
		gm.hurdlesJumpBtn = Press("RaceJump", gm.racePanel);

		gm.throwPanel = Make("ThrowPanel", canvas);
		Transform throwing = gm.throwPanel.transform;
		gm.throwSpeedSlider = Make("ThrowSpeedSlider", throwing);
		gm.throwSpeedSlider.AddComponent<Slider>();
		gm.throwTopResult = Make("ThrowTopResult", throwing);
		gm.throwHint1 = Label("ThrowHint1", throwing, "Tap RunTap to run up").gameObject;
		gm.throwHint2 = Label("ThrowHint2", throwing, "Throwing throws before the line").gameObject;
		gm.throwHint3 = Label("ThrowHint3", throwing, "The arrow shows the angle").gameObject;
		Press("RunTap", gm.throwPanel);
		Press("Throwing", gm.throwPanel);
		gm.throwEndedPanel = Make("ThrowEndedPanel", throwing);
		gm.throwResultText = Label("ThrowResultText", gm.throwEndedPanel.transform, "");
		gm.bestJavelarmThrowText = Label("BestThrowText", gm.throwEndedPanel.transform, "");
		gm.throwEndedButtons = Make("ThrowEndedButtons", throwing);
		Press("ThrowReset", gm.throwEndedButtons);
		Press("FBLogin", gm.throwEndedButtons);
		Press("PostScore", gm.throwEndedButtons);

		gm.podiumPanel = Make("PodiumPanel", canvas);
		gm.resultText = Label("ResultText", gm.podiumPanel.transform, "");
		Press("FBLogin", gm.podiumPanel);
		Press("PostScore", gm.podiumPanel);

		gm.loadingPanel = Make("LoadingPanel", canvas);
		gm.loadingPanelAnim = gm.loadingPanel.AddComponent<Animator>();
		Label("LoadingText", gm.loadingPanel.transform, "Loading...");
		gm.loadingPanel.SetActive(false);

		// The title figures, one place apart along the holder.
		gm.titleEvent = Make("TitleEvent", null);
		title.characterSelectHolder = Make("CharacterSelectHolder", gm.titleEvent.transform);
		for (int i = 0; i < 6; i++)
		{
			GameObject figure = Make("Zombie_Title_" + zombies[i], title.characterSelectHolder.transform, 0, 0, 10 * i);
			figure.AddComponent<Animator>();
			figure.AddComponent<TitleZombieScript>();
			figure.AddComponent<CharacterSelectScript>().characterNumber = i + 1;
		}

		gm.podiumEvent = Make("PodiumEvent", null);
		gm.firstPos = Make("FirstPos", gm.podiumEvent.transform, 300, 1, 0).transform;
		gm.secondPos = Make("SecondPos", gm.podiumEvent.transform, 298, 0.6f, 0).transform;
		gm.thirdPos = Make("ThirdPos", gm.podiumEvent.transform, 302, 0.3f, 0).transform;

		// Six lanes two metres apart along z, the finish at 100 m and the goals well beyond it.
		Transform track = Make("Track", null).transform;
		Box(Make("Ground", track), new Vector3(0, -0.5f, 0), new Vector3(2000, 1, 2000));
		GameObject finish = Make("FinishLine", track, 5, 0, 100);
		finish.tag = "FinishLine";
		Box(finish, new Vector3(0, 1, 0), new Vector3(14, 2, 0.2f)).isTrigger = true;
		GameObject grass = Make("Grass", track, 5, 0, 30);
		Box(grass, new Vector3(0, 0.05f, 0), new Vector3(14, 0.1f, 2));
		GrassScript grassScript = grass.AddComponent<GrassScript>();
		grassScript.coolDown = 1;

		gm.raceEvent = Make("RaceEvent", null);
		gm.hurdlesEvent = Make("HurdlesEvent", null);
		gm.raceStartPoint = new Transform[6];
		gm.raceEndPoint = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			gm.raceStartPoint[i] = Make("Start" + i, track, 2 * i, 0, 0).transform;
			gm.raceEndPoint[i] = Make("Goal" + i, track, 2 * i, 0, 130).transform;
			for (int z = 25; z < 100; z += 25)
			{
				GameObject hurdle = Make("Hurdle", gm.hurdlesEvent.transform, 2 * i, 0, z);
				hurdle.tag = "Hurdle";
				Box(hurdle, new Vector3(0, 0.5f, 0), new Vector3(1.5f, 1, 0.1f));
			}
		}

		// The throws share the foul line; the head shot has the shorter run-up.
		gm.javelarmEvent = Make("JavelarmEvent", null);
		gm.headShotEvent = Make("HeadShotEvent", null);
		gm.throwingSpawnPoint = Make("ThrowingSpawnPoint", gm.javelarmEvent.transform, 100, 0, 0).transform;
		gm.throwing2SpawnPoint = Make("Throwing2SpawnPoint", gm.headShotEvent.transform, 100, 0, 5).transform;
		gm.deadZone = Make("DeadZone", track, 100, 0, 15);
		gm.deadZoneRadius = 3;
		gm.armCloneMask = 1 << ArmCloneLayer;

		// Prefabs sit under an inactive holder, out of play until copied.
		Transform prefabs = Make("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);
		gm.beepSoundPrefab = Sound("BeepSound", prefabs);
		gm.gunSoundPrefab = Sound("GunSound", prefabs);
		gm.crowdSoundPrefab = Sound("CrowdSound", prefabs);
		gm.clapSoundPrefab = Sound("ClapSound", prefabs);
		gm.failSoundPrefab = Sound("FailSound", prefabs);
		grassScript.squishPrefab = Sound("SquishSound", prefabs);

		gm.racePrefab = new GameObject[6];
		gm.javelarmPrefab = new GameObject[6];
		gm.headShotPrefab = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject runner = Make("Zombie_Race_" + zombies[i], prefabs);
			runner.AddComponent<Animator>();
			runner.AddComponent<Rigidbody>().isKinematic = true;
			Box(runner, new Vector3(0, 1, 0), new Vector3(0.9f, 1.9f, 0.5f));
			Make("Body", Joints(runner), 0, 0.3f, 0);
			gm.racePrefab[i] = runner;

			gm.javelarmPrefab[i] = Thrower("Zombie_Javelarm_" + zombies[i], prefabs);
			gm.javelarmPrefab[i].AddComponent<JavelinScript>();
			gm.headShotPrefab[i] = Thrower("Zombie_HeadShot_" + zombies[i], prefabs);
			gm.headShotPrefab[i].AddComponent<HeadShotScript>();
		}
		gm.hurdlesPrefab = gm.racePrefab;
		gm.racePlayers = new GameObject[6];
		gm.hurdlesPlayers = new GameObject[6];
		gm.raceAnimator = new RuntimeAnimatorController { name = "Race" };
		gm.hurdlesAnimator = new RuntimeAnimatorController { name = "Hurdles" };
		gm.opponentRaceAnimator = new RuntimeAnimatorController { name = "OpponentRace" };
	}

	// Root_jnt/Hips_jnt/Body_jnt, as the race and throw scripts find them.
	static Transform Joints(GameObject zombie)
	{
		return Make("Body_jnt", Make("Hips_jnt", Make("Root_jnt", zombie.transform, 0, 1, 0).transform).transform, 0, 0.3f, 0).transform;
	}

	// A thrower with its arm, hand and head joints, and the aim arrow whose head swings between stops.
	static GameObject Thrower(string name, Transform parent)
	{
		GameObject thrower = Make(name, parent);
		thrower.tag = "Player";
		thrower.AddComponent<Animator>();
		Transform body = Joints(thrower);
		GameObject arm = Make("Arm_jnt", body, 0.3f, 0.3f, 0);
		Make("Hand_jnt", arm.transform, 0, 0.3f, 0.2f);
		arm.layer = Make("Head_jnt", body, 0, 0.6f, 0).layer = ArmCloneLayer;
		Transform arrow = Make("AimArrow", thrower.transform, 0.3f, 1.6f, 1.5f).transform;
		GameObject head = Make("Head", arrow, 0, 0.7f, 0);
		head.AddComponent<ArrowHead>();
		head.AddComponent<Rigidbody>().isKinematic = true;
		Box(head, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
		Box(Make("Top", arrow, 0, 1.5f, 0), Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
		Box(Make("Bottom", arrow, 0, 0, 0), Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
		return thrower;
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// A button is named after the handler it calls.
	static GameObject Press(string handler, GameObject panel)
	{
		GameObject button = Make(handler, panel.transform);
		button.AddComponent<Button>();
		return button;
	}

	static GameObject Sound(string name, Transform parent)
	{
		GameObject sound = Make(name, parent);
		sound.AddComponent<SoundStandIn>();
		return sound;
	}
}

// Stands in for an audio source that plays on awake: it prints the sound's name.
public class SoundStandIn : MonoBehaviour
{
	void Awake()
	{
		Debug.Log("(sound) " + name.Replace("(Clone)", ""));
	}
}
