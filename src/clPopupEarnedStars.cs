using UnityEngine;

/// <summary>
/// Script of popup 7 (tokens earned): shows rewardAmount, which the caller sets before the
/// request.
/// </summary>
public class clPopupEarnedStars : MonoBehaviour
{
	public static int rewardAmount;

	public TextMesh pAmount;

	void Start()
	{
		pAmount.text = clAuxFunctions.mFormatValue(rewardAmount);
	}
}
