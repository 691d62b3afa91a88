using UnityEngine;

/// <summary>
/// Sign-in and leaderboard through UnityEngine.Social (Game Center on iOS, Google Play on Android).
/// </summary>
public class clGameCenterWrapper
{
	public static clGameCenterWrapper pInstance = new clGameCenterWrapper();

	#region Sign-in

	public void mInitialize()
	{
		Social.localUser.Authenticate(mAuthenticateCallback);
	}

	private void mAuthenticateCallback(bool aSuccess)
	{
		// The loader waits for this only while it exists; it destroys itself once loading ends.
		if(aSuccess && clGameRefs.pLoader != null) {
			clGameRefs.pLoader.mGameCenterAuthenticateCallback();
		}
	}

	#endregion

	#region Leaderboard

	public void mReportScore(long aScore, string aLeaderboard)
	{
		Social.ReportScore(aScore, aLeaderboard, mReportScoreCallback);
	}

	private void mReportScoreCallback(bool aSuccess)
	{
		if(!aSuccess) {
			Debug.Log("clGameCenterWrapper::mReportScore -> failed");
		}
	}

	public void mShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	#endregion
}
