/*
 * Wraps Google Play Games sign-in and leaderboard calls in one persistent object. Start activates
 * the platform and asks UserManager to check the stored Google id with the server. That check's
 * reply calls signIn for a new user or signIn2 for a known one. Both copy the player's name and id
 * into UserManager and start polling for the avatar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.UI;

public class PlayServicesManager : MonoBehaviour
{
	public static PlayServicesManager GPS;

	[HideInInspector]	public string userID;
	[HideInInspector]	public string userName;

	[HideInInspector]	public Texture2D profilePic;


	public bool isSignedIn;
	bool isExists;

	public Text uName;
	public Text uId;

	void Awake()
	{
		if (GPS == null)
		{
			GPS = this;
		}
		else if (GPS != this)
		{
			Destroy(this.gameObject);
		}
		DontDestroyOnLoad(this.gameObject);
	}

	void Start()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
			.Builder()
			.Build();
		isSignedIn = false;
		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;

		// Activate the Play Games platform. This will make it the default
		// implementation of Social.Active
		PlayGamesPlatform.Activate();

		isExists = UserManager.UM.CheckUserExists();
	}


	public void signIn()
	{
		print("Google play Sign in");

		if (!isSignedIn)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					userName = UserManager.UM.userName = Social.localUser.userName;
					userID = UserManager.UM.googleId = Social.localUser.id;
					StartCoroutine(KeepCheckingAvatar());
					// The name and id must be set before SendToDB and getData run, since both post
					// googleId. Saving first also keeps them on disk.
					UserManager.UM.SaveLoad();
					UserManager.UM.SendToDB();
					UserManager.UM.getData();
					isSignedIn = true;
				}
				else
				{
					isSignedIn = false;
				}
			});
		}
	}

	IEnumerator KeepCheckingAvatar()
	{
		float secondsOfTrying = 10f;
		// Polls every 0.2 seconds for up to 10 seconds, about 50 tries, since
		// Social.localUser.image can still be null right after a successful sign-in; profilePic
		// stays unset if it never arrives.
		float secondsPerAttempt = 0.2f;
		while (secondsOfTrying > 0)
		{
			if (Social.localUser.image != null)
			{
				profilePic = Social.localUser.image;
				break;
			}
			secondsOfTrying -= secondsPerAttempt;
			yield return new WaitForSeconds(secondsPerAttempt);
		}
	}

	public void signIn2(bool showBoard = false)
	{
		if (!isSignedIn)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					userName = UserManager.UM.userName = Social.localUser.userName;
					userID = UserManager.UM.googleId = Social.localUser.id;
					StartCoroutine(KeepCheckingAvatar());
					isSignedIn = true;
					if (showBoard)
					{
						Social.ShowLeaderboardUI();
					}
				}
				else
				{
					isSignedIn = false;
				}
			});
		}
	}

	public void sendToLeaderBoard()
	{
		// Posts the score held by PersistantManager and ignores whether the report succeeded.
		Social.ReportScore(PersistantManager.PM.highScore, "YOUR_LEADERBOARD_ID", success =>
		{ });
	}

	public void ShowLeaderBoard()
	{
		if (!isSignedIn)
		{
			// The board is shown once the sign-in has answered.
			signIn2(true);
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
	}

	public void ShowAchievements()
	{
	}
}
