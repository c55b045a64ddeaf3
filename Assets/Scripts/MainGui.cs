/*
 * Activates the Google Play Games platform and, when OnceGPS is set, signs the player in three
 * seconds after start. A successful sign-in schedules PostLeaderBoard, which reports the saved
 * Cash value as a score. The other methods open the platform's achievement or leaderboard screens,
 * or report an achievement as complete and save a PlayerPrefs flag.
 */
using GooglePlayGames;
using UnityEngine;

public class MainGui : MonoBehaviour
{
	private const float FontSizeMult = 0.05f;

	private string mStatusText = string.Empty;

	private bool mWaitingForAuth;

	public bool OnceGPS;

	private bool dumpedToken;


	// Use this for initialization
	void Start ()
	{
		// Must run before any Social call so that Social.Active is the Play Games platform, which
		// SignOut casts it to.
		PlayGamesPlatform.Activate ();
		if (this.OnceGPS) {
			// Invoke finds the method by its name, so renaming SignIn breaks this call.
			Invoke ("SignIn", 3f);
		}
    }

	void SignOut()
	{
		((PlayGamesPlatform)Social.Active).SignOut();
	}


	void SignIn()
	{
		if (!Social.localUser.authenticated) {
			this.mWaitingForAuth = true;
			Social.localUser.Authenticate(delegate(bool success)
			{
				// Cleared on both success and failure, so the waiting state always ends.
				this.mWaitingForAuth = false;
				if (success)
				{
					this.mStatusText = "Welcome " + Social.localUser.userName;
					Invoke("PostLeaderBoard", 1f);
				}
				else
				{
				}
			});
		}
	}

	void ShowAchivments()
	{
		Social.ShowAchievementsUI ();
	}

	void ShowLeaderBorad()
	{
		Social.ShowLeaderboardUI ();
	}

	void UnlockAchivment1()
	{
		Social.ReportProgress ("CggIwvbc4hUQAhAA", 100.0, delegate(bool success)
		{

			// Saved only when the platform confirms the report, so a failed report leaves the flag
			// unset.
			if (success) PlayerPrefs.SetInt("AchivmentUnloacked1", 1);
		});
	}

	void UnlockAchivment2()
	{
		Social.ReportProgress ("CggIwvbc4hUQAhAB", 100.0, delegate(bool success)
		{
			
			if (success) PlayerPrefs.SetInt("AchivmentUnloacked2", 1);
		});
	}

	void UnlockAchivment3()
	{
		Social.ReportProgress ("CggIwvbc4hUQAhAC", 100.0, delegate(bool success)
		{
			
			if (success) PlayerPrefs.SetInt("AchivmentUnloacked3", 1);
		});
	}

	void UnlockAchivment4()
	{
		Social.ReportProgress ("CggIwvbc4hUQAhAD", 100.0, delegate(bool success)
		{
			
			if (success) PlayerPrefs.SetInt("AchivmentUnloacked4", 1);
		});
	}

	void UnlockAchivment5()
	{
		Social.ReportProgress ("CggIwvbc4hUQAhAE", 100.0, delegate(bool success)
		{
			
			if (success) PlayerPrefs.SetInt("AchivmentUnloacked5", 1);
		});
	}

	void PostLeaderBoard()
	{
		// A player with no saved Cash reports 0.
		int score = PlayerPrefs.GetInt ("Cash", 0);
		Social.ReportScore (score, "CggIwvbc4hUQAhAF", delegate(bool success)
		{
			
		});
	}
}
