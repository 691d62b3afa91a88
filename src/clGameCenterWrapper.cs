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

	/// <summary>
	/// aLeaderboard is the Game Center id; on Android the Google Play id comes from the device plugin.
	/// </summary>
	public void mReportScore(long aScore, string aLeaderboard)
	{
		string wLeaderboard = aLeaderboard;
		if(Application.platform == RuntimePlatform.Android) {
			wLeaderboard = clAndroidTools.mGetGoogleLeaderboardID();
		}
		Social.ReportScore(aScore, wLeaderboard, mReportScoreCallback);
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
