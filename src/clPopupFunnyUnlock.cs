using UnityEngine;

/// <summary>
/// Script of popup 6 (ball unlocked): shows the sprite of BallToBeUnlockedIndex, which the caller
/// sets before the request.
/// </summary>
public class clPopupFunnyUnlock : MonoBehaviour
{
	public static int BallToBeUnlockedIndex;

	public SpriteRenderer pBall;

	void Start()
	{
		pBall.sprite = clStoreAtlasContainer.instance.spritesArray[BallToBeUnlockedIndex];
	}
}
