using UnityEngine;

/// <summary>
/// One full-screen fade at a time, polled once a frame by the state machines: the overlay goes from
/// aFrom to aTo over aDuration and then stays at aTo, so after a fade to 1 the screen is covered
/// until a fade back. Nothing is drawn here, so only the timing is kept; alpha, depth, colour and
/// release only matter to a drawn overlay.
/// </summary>
public class clScreenFader
{
	#region Internal

	private static bool pFading;
	private static float pTime;
	private static float pTo;

	#endregion

	#region Fade

	/// <summary>
	/// The first call starts the fade (so does a call toward another target); returns true while
	/// fading and false on the frame the fade ends.
	/// </summary>
	public static bool mFade(int aDepth, Color aColor, float aFrom, float aTo, float aDuration, bool aRelease)
	{
		if(!pFading || aTo != pTo) {
			pFading = true;
			pTime = 0f;
			pTo = aTo;
		}
		pTime += Time.deltaTime;
		if(pTime >= aDuration) {
			pFading = false;
			return false;
		}
		return true;
	}

	#endregion
}
