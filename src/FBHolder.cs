/*
 * Wraps the Facebook SDK for sharing results. Awake starts initialisation and finds the
 * GameManager object, and FBLogin asks for email and publish permissions while recording that
 * manager's current event name. Once login succeeds, the callback uses that name to pick a share:
 * a feed post for "Main", or an app request quoting the player's best time or distance stored in
 * PlayerPrefs. Game time is paused while the SDK hides the game. PostScore sends a score to the
 * user's scores endpoint.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class FBHolder : MonoBehaviour
{

    public string currentEvent;
    public string captionText;
    public string linkImageURL;
    public string linkText;
    public string iosGameID;

    private List<object> scoreList;
    private Dictionary<string, string> profile;
    private GameObject gameManager;
    private GameObject interfaceManager;

    /// <summary>
    /// FBLogin dereferences gameManager, so if no object named GameManager exists when this runs,
    /// FBLogin will throw.
    /// </summary>
    private void Awake()
    {
        FB.Init(SetInit, OnHideUnity);
        gameManager = GameObject.Find("GameManager");
    }

    /// <summary>
    /// Only logs whether a session already exists after init; no state changes in either case.
    /// </summary>
    private void SetInit()
    {
        Debug.Log("FB Init done");
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB Logged In");
        }
        else
        {

        }
    }

    /// <summary>
    /// Sets timeScale to 0 while the SDK covers the game and back to exactly 1 when shown, so any
    /// other scale in use before is not restored.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// AuthCallback reads currentEvent to choose what to share, so GameManager's eventType must
    /// already hold the event name when this is called.
    /// </summary>
    public void FBLogin()
    {
        FB.Login("email,publish_actions", AuthCallback);
        currentEvent = gameManager.GetComponent<GameManager>().eventType;
    }

    /// <summary>
    /// Tests FB.IsLoggedIn rather than the result; an event name matching none of the five strings
    /// (compared case-sensitively) shares nothing.
    /// </summary>
    void AuthCallback(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("Login Succesful");
            if (currentEvent == "Main")
            {
                ShareGameWithFriends();
            }
            else if (currentEvent == "Race")
            {
                ShareRaceTime();
            }
            else if (currentEvent == "Hurdles")
            {
                ShareHurdlesTime();
            }
            else if (currentEvent == "Javelarm")
            {
                ShareJavelarmThrow();
            }
            else if (currentEvent == "HeadShot")
            {
                ShareHeadShotThrow();
            }
        }
        else 	Debug.Log("Login Fail");
    }

    /// <summary>
    /// The success message is logged as soon as Feed returns, with no callback confirming the post.
    /// </summary>
    public void ShareGameWithFriends()
    {
        FB.Feed(
        link: "https://play.google.com/store/apps/details?id=com.example.zombiegames",
        linkName: "Check This Out",
        linkCaption: "I'm playing an funny Example Studio Game, Zombie Olympics",
        picture: "http://media.example/wp-content/uploads/2015/07/Wireframe3.png"
    );
        Debug.Log("Facebooked Succesfully");
    }

    public void ShareRaceTime()
    {
        // GetFloat returns 0 when the key was never saved, which formats as "00:00:000".
        System.TimeSpan t = System.TimeSpan.FromSeconds(PlayerPrefs.GetFloat("RaceBest"));
        // E.g. 75.25 s gives "01:15:250"; milliseconds print three digits, and whole
        // hours are dropped.
        string newMessage = string.Format("{0:00}:{1:00}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
        FB.AppRequest(
            "Play this funny zombie olympics, see if you can beat my zombie race time of " + newMessage,
            null,
            scoreList,
            null,
            null,
            "",
            "Invite your friends to beat your time",
            null
        );
    }
    public void ShareHurdlesTime()
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(PlayerPrefs.GetFloat("HurdlesBest"));
        // Formats the hurdles best the same way, e.g. 62.5 s gives "01:02:500".
        string newMessage = string.Format("{0:00}:{1:00}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
        FB.AppRequest(
            "Play this funny zombie olympics, see if you can beat my zombie race time of " + newMessage,
            null,
            scoreList,
            null,
            null,
            "",
            "Invite your friends to beat your time",
            null
        );
    }
    public void ShareJavelarmThrow()
    {
        float best = PlayerPrefs.GetFloat("JavelarmBest");
        // Rounds to two decimals before appending the unit, e.g. 42.347 gives "42.35m"; trailing
        // zeros are dropped, so 40.5 gives "40.5m".
        string newMessage = System.Math.Round(best, 2) + "m";
        FB.AppRequest(
            "Play this funny zombie olympics, see if you can beat my zombie javelarm throw of " + newMessage,
            null,
            scoreList,
            null,
            null,
            "",
            "Invite your friends to beat your throw",
            null
        );
    }
    public void ShareHeadShotThrow()
    {
        float best = PlayerPrefs.GetFloat("HeadShotBest");
        // Formatted like the javelarm distance, so a missing HeadShotBest gives "0m".
        string newMessage = System.Math.Round(best, 2) + "m";
        FB.AppRequest(
            "Play this funny zombie olympics, see if you can beat my zombie head shot throw of " + newMessage,
            null,
            scoreList,
            null,
            null,
            "",
            "Invite your friends to beat your throw",
            null
        );
    }



    public void PostScore()
    {
        var newScore = new Dictionary<string, string>();
        // Range with int arguments excludes the upper bound, so the posted score is a random whole
        // number from 10 to 199, not a game result.
        newScore ["score"] = UnityEngine.Random.Range(10,200).ToString();
        // The dictionary goes as the request's parameters; the callback only logs the result.
        FB.API("/me/scores", Facebook.HttpMethod.POST, (FBResult result) => {
            Debug.Log("Score submit result: " + result);
        }, newScore);
    }

}
