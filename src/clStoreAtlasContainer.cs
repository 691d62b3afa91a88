using UnityEngine;

/// <summary>
/// Scene singleton holding the ball sprites, indexed by shop product (0..24).
/// </summary>
public class clStoreAtlasContainer : MonoBehaviour
{
	public static clStoreAtlasContainer instance;

	public Sprite[] spritesArray;

	void Awake()
	{
		instance = this;
	}
}
