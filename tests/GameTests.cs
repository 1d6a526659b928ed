/*
 * Runs the game scene by scene through the example's text commands and checks its state
 * afterwards. Each test gets a fresh class instance whose constructor clears PlayerPrefs and loads
 * scene 1. Play swaps Console.Out for a buffer so the printed sounds, ads and Facebook messages
 * can be counted. RunRace and Throw repeat taps and short waits until the game reaches a state
 * worth checking. Tests share statics such as Console.Out, PlayerPrefs, Time.timeScale and
 * TitleScript.selectedCharacter, which is why the assembly turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using AnimFollow;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene as the example builds it, pressing its buttons and letting frames pass.
public class GameTests
{
	/// <summary>
	/// Bound to the first load only; a test that reloads the scene must look the GameManager up
	/// again, as the race test does.
	/// </summary>
	readonly GameManager gm;

	public GameTests()
	{
		// Clearing prefs before the load means the scene starts with no saved bests, so it writes
		// its sentinel values (999999 for races, 0 for throws).
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		Play("load 1");
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	// Runs the example's commands and returns what they printed.
	static string Play(params string[] commands)
	{
		// Restoring in finally keeps a failing command from leaving later tests writing into this
		// test's buffer.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands) Program.Do(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Trimming makes carriage returns and indentation irrelevant; only whole-line matches count,
	/// so three beeps give 3.
	/// </summary>
	static int Count(string output, string line) { return output.Split('\n').Count(l => l.Trim() == line); }

	/// <summary>
	/// Matches the game's time text: 75.25 s gives "01:15:250". Hours are dropped, so times of an
	/// hour or more wrap.
	/// </summary>
	static string Clock(float seconds)
	{
		TimeSpan t = TimeSpan.FromSeconds(seconds);
		return string.Format("{0:00}:{1:00}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
	}

	// Taps until the player finishes, a minute at most.
	string RunRace()
	{
		string output = "";
		// 600 rounds of 0.1 s cap the race at 60 s of game time; the loop stops as soon as
		// playerFinished is set.
		for (int i = 0; i < 600 && !gm.playerFinished; i++) output += Play("RunTap", "wait 0.1");
		return output;
	}

	// Runs up past fromZ, then throws once the arrow head swings up past the middle.
	string Throw(float fromZ)
	{
		Transform thrower = gm.currentPlayer.transform, head = thrower.Find("AimArrow/Head");
		float last = head.localPosition.y;
		for (int i = 0; i < 200; i++)
		{
			Play("RunTap", "wait 0.1");
			// The head counts as rising when its height grew since the last 0.1 s sample; 0.9 lies
			// inside the swing measured in the javelarm test.
			bool rising = head.localPosition.y > last;
			last = head.localPosition.y;
			if (thrower.position.z > fromZ && rising && last > 0.9f) break;
		}
		// After 200 rounds it throws anyway; the 4 s wait lets the thrown part land and the result
		// be shown.
		return Play("Throwing", "wait 4");
	}

	[Fact]
	public void SplashLoadsTheMainSceneAfterThreeSeconds()
	{
		Engine.Load(0);
		// At 2.9 s the splash is still up; the next 0.2 s crosses the 3 s mark.
		Play("wait 2.9");
		Assert.Null(GameObject.Find("GameManager"));
		Play("wait 0.2");
		Assert.NotNull(GameObject.Find("GameManager"));
	}

	[Fact]
	public void TitleMenuSwitchesPanelsAndTheFiguresPose()
	{
		Assert.StartsWith("TitlePanel: \"v1.0\"", Program.Screen());
		Play("CharacterSelect");
		Assert.StartsWith("CharacterSelectPanel:", Program.Screen());
		Play("CharToLevel");
		Assert.StartsWith("LevelPanel:", Program.Screen());
		Play("LevelToCharacter");
		Assert.StartsWith("CharacterSelectPanel:", Program.Screen());
		Play("BackToTitle");
		Assert.StartsWith("TitlePanel:", Program.Screen());
		Assert.Equal(2, GameObject.Find("Zombie_Title_Hank").GetComponent<Animator>().GetInteger("TitleAnim"));
		Assert.Equal(6, GameObject.Find("Zombie_Title_Sandy").GetComponent<Animator>().GetInteger("TitleAnim"));
	}

	[Fact]
	public void CharacterSelectStepsThroughTheZombiesAndStartsAgainFromTheFirst()
	{
		// Five lefts end on Sandy, whose screen offers no MoveCharLeft, so stepping stops there.
		Play("CharacterSelect", "MoveCharLeft", "MoveCharLeft", "MoveCharLeft", "MoveCharLeft", "MoveCharLeft");
		Assert.Equal("CharacterSelectPanel: \"Sandy\" [MoveCharRight] [BackToTitle] [CharToLevel]", Program.Screen().Trim());
		Play("MoveCharRight");
		// One right then selects 5, giving Nick's animator 5 and resetting Sandy's to 0.
		Assert.Equal(5, TitleScript.selectedCharacter);
		Assert.Equal(5, GameObject.Find("Zombie_Title_Nick").GetComponent<Animator>().GetInteger("CurrentCharacter"));
		Assert.Equal(0, GameObject.Find("Zombie_Title_Sandy").GetComponent<Animator>().GetInteger("CurrentCharacter"));

		// Reopening the menu starts from George and the holder slides back to z 0 within 3 s,
		// checked to one decimal place.
		Play("BackToTitle", "CharacterSelect", "wait 3");
		Assert.Equal("CharacterSelectPanel: \"George\" [MoveCharLeft] [BackToTitle] [CharToLevel]", Program.Screen().Trim());
		Assert.Equal(0, GameObject.Find("CharacterSelectHolder").transform.position.z, 1);
	}

	[Fact]
	public void RaceCountsDownRunsOnTapsAndKeepsTheBestForTheNextStart()
	{
		// One left picks the zombie at index 1, so only that racer gets PlayerScript and the other
		// five get RaceOpponentScript.
		Play("CharacterSelect", "MoveCharLeft", "CharToLevel", "ButtonRaceStart");
		Assert.True(gm.loadingPanel.activeSelf);
		Play("wait 2.1");
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(gm.raceStartPoint[i].position.x, gm.racePlayers[i].transform.position.x);
			Assert.Equal(i == 1, gm.racePlayers[i].GetComponent<PlayerScript>() != null);
			Assert.Equal(i != 1, gm.racePlayers[i].GetComponent<RaceOpponentScript>() != null);
		}

		// The countdown beeps three times before the gun and crowd sounds and leaves "GO" on
		// screen.
		string countdown = Play("wait 6");
		Assert.Equal("GO", gm.countDownText.text);
		Assert.Equal(3, Count(countdown, "(sound) BeepSound"));
		Assert.Contains("(sound) GunSound", countdown);
		Assert.Contains("(sound) CrowdSound", countdown);
		PlayerScript player = gm.currentPlayer.GetComponent<PlayerScript>();
		Play("RunTap");
		float tapped = player.speed;
		// One tap gives a speed just under 0.03, which decays but stays above 0.028 after 0.1 s.
		Assert.InRange(tapped, 0.029f, 0.03f);
		Play("wait 0.1");
		Assert.InRange(player.speed, 0.028f, tapped - 0.0001f);

		RunRace();
		Assert.True(gm.playerFinished && gm.raceTimeSeconds < 60);
		// The first finish beats the 999999 sentinel, so it becomes the saved best.
		Assert.Equal(gm.raceTimeSeconds, PlayerPrefs.GetFloat("RaceBest"));
		// About 40 s later an interstitial ad plays and the podium shows the time in Clock format.
		Assert.Contains("interstitial", Play("wait 40"));
		Assert.StartsWith("PodiumPanel: \"Time: " + Clock(gm.raceTimeSeconds) + "\"", Program.Screen());

		float best = gm.raceTimeSeconds;
		Play("load 1", "CharacterSelect", "CharToLevel", "ButtonRaceStart", "wait 2.1");
		Assert.Equal(Clock(best), GameObject.Find("GameManager").GetComponent<GameManager>().bestRaceTimeText.text);
	}

	[Fact]
	public void HurdlesJumpTheUpperBodyAndKeepTheirOwnBest()
	{
		Play("CharacterSelect", "CharToLevel", "ButtonHurdlesStart", "wait 8.1");
		Assert.Contains("[RaceJump]", Program.Screen());
		Transform body = gm.currentPlayer.transform.Find("Root_jnt/Hips_jnt/Body_jnt");
		// A jump spawns a raised clone of the body and hides the real one; 0.3 s later the clone
		// is destroyed, so it converts to false, and the body is shown again.
		Play("RaceJump", "wait 0.1");
		GameObject jump = GameObject.Find("Body_jnt(Clone)");
		Assert.True(jump.transform.position.y > body.position.y + 0.5f);
		Assert.False(body.gameObject.activeSelf);
		Play("wait 0.3");
		Assert.False(jump);
		Assert.True(body.gameObject.activeSelf);

		RunRace();
		Assert.True(gm.playerFinished);
		Assert.Equal(gm.raceTimeSeconds, PlayerPrefs.GetFloat("HurdlesBest"));
		// Still the sentinel, so hurdles write only their own key.
		Assert.Equal(999999f, PlayerPrefs.GetFloat("RaceBest"));
	}

	[Fact]
	public void JavelarmThrowGivesTheDistanceAndANewBestThenResets()
	{
		Play("CharacterSelect", "CharToLevel", "ButtonJavelarmStart", "wait 4");
		GameObject thrower = gm.currentPlayer;
		Assert.Equal("Zombie_Javelarm_George(Clone)", thrower.name);
		Transform aim = thrower.transform.Find("AimArrow/Head");
		float low = 9, high = -9;
		// Thirty 0.1 s samples cover 3 s of the aim swing, which must stay between 0 and 1.5 while
		// spanning more than 0.8.
		for (int i = 0; i < 30; i++)
		{
			Play("wait 0.1");
			low = Math.Min(low, aim.localPosition.y);
			high = Math.Max(high, aim.localPosition.y);
		}
		Assert.True(low > 0 && high < 1.5f && high - low > 0.8f);
		Throw(5);
		GameObject arm = GameObject.FindGameObjectWithTag("PlayerBody");
		// Distance is along z from the dead zone's centre; the text rounds it to two decimals with
		// "m", and a new best turns the best text yellow.
		float distance = arm.transform.position.z - gm.deadZone.transform.position.z;
		Assert.True(distance > gm.deadZoneRadius);
		Assert.Equal(Math.Round(distance, 2) + "m", gm.throwResultText.text);
		Assert.Equal(Color.yellow, gm.bestJavelarmThrowText.color);
		Assert.Equal(distance, PlayerPrefs.GetFloat("JavelarmBest"));

		// Reset destroys both the old thrower and its thrown arm and spawns a fresh thrower.
		Play("ThrowReset", "wait 4");
		Assert.False(thrower);
		Assert.False(arm);
		Assert.True(gm.currentPlayer.GetComponent<JavelinScript>() != null);
	}

	[Fact]
	public void HeadShotPutsTheHeadAndKeepsItsOwnBest()
	{
		// Two lefts select Ruby for the head shot; the run goes past z 8 before throwing.
		Play("CharacterSelect", "MoveCharLeft", "MoveCharLeft", "CharToLevel", "ButtonHeadShotStart", "wait 4");
		Assert.Equal("Zombie_HeadShot_Ruby(Clone)", gm.currentPlayer.name);
		Throw(8);
		GameObject head = GameObject.FindGameObjectWithTag("PlayerBody");
		Assert.Equal("Head_jnt(Clone)", head.name);
		Assert.Equal(head.transform.position.z - gm.deadZone.transform.position.z, PlayerPrefs.GetFloat("HeadShotBest"));
		// JavelarmBest stays 0, so head shots keep a separate record.
		Assert.Equal(0f, PlayerPrefs.GetFloat("JavelarmBest"));
	}

	[Fact]
	public void FacebookFreezesPlayWhileLoggingInThenSharesTheEvent()
	{
		GameObject.Find("GameManager").SendMessage("FBLogin");
		// Login freezes time at once; after a 0.1 s wait the feed is posted and time runs again.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("FB: feed", Play("wait 0.1"));
		Assert.Equal(1, Time.timeScale);

		PlayerPrefs.SetFloat("HurdlesBest", 75.25f);
		gm.eventType = "Hurdles";
		gm.titlePanel.SetActive(false);
		gm.podiumPanel.SetActive(true);
		// With the podium showing, the shared text follows eventType: hurdles use the Clock time,
		// throws use metres.
		Assert.Contains("race time of 01:15:250", Play("FBLogin", "wait 0.1"));
		PlayerPrefs.SetFloat("JavelarmBest", 40f);
		gm.eventType = "Javelarm";
		Assert.Contains("javelarm throw of 40m", Play("FBLogin", "wait 0.1"));
		PlayerPrefs.SetFloat("HeadShotBest", 12f);
		gm.eventType = "HeadShot";
		Assert.Contains("head shot throw of 12m", Play("FBLogin", "wait 0.1"));
		Assert.Contains("Score submit result: POST /me/scores sent score=", Play("PostScore"));
	}

	[Fact]
	public void GrassSquishesOncePerCooldown()
	{
		Play("CharacterSelect", "CharToLevel", "ButtonRaceStart", "wait 2.1");
		Transform runner = gm.currentPlayer.transform, grass = GameObject.Find("Grass").transform;
		Vector3 start = runner.position;
		string squishes = "";
		for (int i = 0; i < 3; i++)
		{
			// Visits 0.2 s apart give one squish, while a visit about 1.2 s after the last is
			// heard again, hence 2 of 3.
			runner.position = grass.position;
			squishes += Play("wait 0.1");
			runner.position = start;
			squishes += Play(i == 0 ? "wait 0.1" : "wait 1");
		}
		Assert.Equal(2, Count(squishes, "(sound) SquishSound"));
	}

	[Fact]
	public void BoxHitByBulletIsPushedAtTheHitPoint()
	{
		GameObject box = new GameObject("Box");
		// Placed far from the scene at z 500 so nothing else touches it; the bullet force pushes
		// along +z.
		box.transform.position = new Vector3(0, 5, 500);
		box.AddComponent<BoxHitByBullet_AF>();
		box.AddComponent<Rigidbody>();
		box.AddComponent<BoxCollider>();
		box.SendMessage("HitByBullet", new BulletHitInfo_AF { hitTransform = box.transform, hitPoint = box.transform.position, bulletForce = new Vector3(0, 0, 300) });
		Play("wait 0.1");
		Assert.True(box.transform.position.z > 500);
	}

	[Fact]
	public void BestTimesStartAtTheSentinelsAndOnlyALowerTimeIsKeptForEachEvent()
	{
		Assert.Equal(999999f, PlayerPrefs.GetFloat("RaceBest"));
		Assert.Equal(999999f, PlayerPrefs.GetFloat("HurdlesBest"));
		Assert.True(PlayerPrefs.HasKey("JavelarmBest") && PlayerPrefs.HasKey("HeadShotBest"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("JavelarmBest") + PlayerPrefs.GetFloat("HeadShotBest"));
		// RaceEnd keeps only a lower time: 30 then 40 leaves 30.
		gm.eventType = "Race";
		gm.raceTimeSeconds = 30;
		gm.RaceEnd();
		gm.raceTimeSeconds = 40;
		gm.RaceEnd();
		Assert.Equal(30f, PlayerPrefs.GetFloat("RaceBest"));
		gm.eventType = "Hurdles";
		// Hurdles take the same 40 s against their own sentinel and leave RaceBest at 30.
		gm.RaceEnd();
		Assert.Equal(40f, PlayerPrefs.GetFloat("HurdlesBest"));
		Assert.Equal(30f, PlayerPrefs.GetFloat("RaceBest"));
	}

	[Fact]
	public void ThrowFailsBehindTheLineOverTheLineAndInTheDeadZone()
	{
		Play("CharacterSelect", "CharToLevel", "ButtonJavelarmStart", "wait 4");
		// Throwing straight away, without running up, fails.
		Play("Throwing", "wait 1");
		Assert.Equal("FAILED", gm.throwResultText.text);

		Play("ThrowReset", "wait 4");
		// Running past z 16 before throwing also fails, with the fail sound.
		Assert.Contains("(sound) FailSound", Throw(16));
		Assert.Equal("FAILED", gm.throwResultText.text);

		// An arm on the clone layer sitting in the dead zone makes ThrowEnded fail without saving
		// a best or colouring the text.
		GameObject arm = new GameObject("Arm") { layer = Scenes.ArmCloneLayer };
		arm.AddComponent<BoxCollider>();
		arm.transform.position = gm.deadZone.transform.position;
		gm.throwResultText.text = "";
		gm.ThrowEnded(2, false);
		Assert.Equal("FAILED", gm.throwResultText.text);
		Assert.Equal(0f, PlayerPrefs.GetFloat("JavelarmBest"));
		Assert.Equal(Color.white, gm.bestJavelarmThrowText.color);
	}

	[Fact]
	public void HurdleHitCostsSpeedOnTheGroundButNotInAJump()
	{
		Play("CharacterSelect", "CharToLevel", "ButtonHurdlesStart", "wait 8.1");
		// Sixty taps at 0.05 s build up speed before the runner is placed.
		for (int i = 0; i < 60; i++) Play("RunTap", "wait 0.05");
		PlayerScript player = gm.currentPlayer.GetComponent<PlayerScript>();
		Transform runner = player.transform;

		runner.position = new Vector3(runner.position.x, 0, 49.4f);
		float before = player.speed;
		// Jumping from z 49.4 carries the runner past 50.4 while losing less than 0.15 speed.
		Play("RaceJump", "wait 0.5");
		Assert.True(runner.position.z > 50.4f && player.speed > before - 0.15f);

		runner.position = new Vector3(runner.position.x, 0, 74.2f);
		before = player.speed;
		// Without a jump, crossing from 74.2 costs more than 0.15 speed.
		Play("wait 0.5");
		Assert.True(runner.position.z > 75.4f && player.speed < before - 0.15f);
	}

	[Fact]
	public void PodiumWaitsForThePlayerAndThreePlaces()
	{
		gm.playerFinished = true;
		gm.firstPlace = 4;
		gm.secondPlace = 2;
		// With only two places set the podium stays shut even after 8 s.
		Play("wait 8");
		Assert.False(gm.podiumPanel.activeSelf);
		gm.thirdPlace = 6;
		Play("wait 8");
		Assert.True(gm.podiumPanel.activeSelf);
		// firstPlace 4 puts Todd's runner at the first-place mark.
		Assert.Equal(gm.firstPos.position.x, GameObject.Find("Zombie_Race_Todd(Clone)").transform.position.x);
		Assert.NotNull(GameObject.Find("Zombie_Race_Sandy(Clone)"));
	}
}
