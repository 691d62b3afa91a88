/*
 * Drives the main menu screen. Start sets the sound button icon, flags and animates the shop
 * button when there are at least 100 tokens and purchasable products, and points the line renderer
 * at the menu camera. Update then scrolls the line texture and runs two ping-pong animations, the
 * player sliding sideways and the hazard rotating; each is a small state machine of elapsed time
 * and direction. Button presses arrive as notifications whose names, for most of the list in
 * RegisterObservers, match a public handler method here, and UnRegisterObservers removes the same
 * list.
 */
using UnityEngine;
using Dreamteck.Splines;

public class clSubMain : clSubMenu
{
	public clMenuPositionComponent pMainPivot;
	public clMenuPositionComponent pTopPivot;
	public clMenuPositionComponent pTopLeftPivot;
	public Texture2D gameIconShare;
	public Sprite[] soundFxSprites;
	public SpriteRenderer[] themedSprites;
	public clMenuColorFader tapToPlayFader;
	public SpriteRenderer soundButtonSprite;

	public SpriteRenderer logoSprite;
	public clMenuScaler shopScaler;

	/// <summary>
	/// Set only in Start when the purchase check passes; NTF_BTN_SHOP reads it to ask the shop to
	/// seek a ball to unlock.
	/// </summary>
	private bool ballAvailableToUnlock;
	int pCheatCount = 0;

	/// <summary>
	/// pOffsetY accumulates scroll distance at 4 units per second in Update and is applied,
	/// negated, as the renderer's vertical UV offset.
	/// </summary>
	[System.Serializable]
	public struct stLinePath
	{
		public Transform pTransform;
		public SplineRenderer pRender;

		[HideInInspector]
		public float pOffsetY;
	}

	/// <summary>
	/// pTime counts seconds into the current leg and pDirection picks which way SmoothStep runs.
	/// </summary>
	[System.Serializable]
	public struct stPlayer
	{
		public Transform pTransform;
		public SpriteRenderer pRenderer;

		[HideInInspector]
		public float pTime;
		[HideInInspector]
		public enDirection pDirection;
		[HideInInspector]
		public float pFrom;
		[HideInInspector]
		public float pTo;
	}

	/// <summary>
	/// Same time and direction scheme as the player, but with 1.5 s legs of rotation instead of
	/// movement.
	/// </summary>
	[System.Serializable]
	public struct stHazard
	{
		public Transform pTransform;

		[HideInInspector]
		public float pTime;
		[HideInInspector]
		public enDirection pDirection;
	}

	/// <summary>
	/// Null is the zero default. Update's switches have no case for it, so an object left at Null
	/// never animates, which is why Start sets both directions to Forward.
	/// </summary>
	public enum enDirection
	{
		Null = 0,
		Forward,
		Backward
	}

	public stLinePath pLinePath;
	public stPlayer pPlayer;
	public stHazard pHazard;
	#region Mono Overrides
	void Start()
	{
		if (pMainPivot == null)
		{
			Debug.Log ("ERROR: Main Pivot is null");
		}

		SetSfxState();

		//check if shop is new
		if(VerifyBallsCanBePurchasedNow())
		{
			// The reward particle is parented to the shop button at its local origin, and the
			// button plays its scale-in to mark new content.
			mFireParticle (clGameDefs.cPARTICLE_MENU_REWARD_COLLECT, Vector3.zero, shopScaler.gameObject.transform);
			shopScaler.ScaleIn(false);
			ballAvailableToUnlock = true;
		}

		//set line path
		pLinePath.pRender.RenderWithCamera(clGameRefs.pMenuCamera.pScript.pCamera);

		pHazard.pDirection = enDirection.Forward;
		pPlayer.pDirection = enDirection.Forward;

		// The profile's shop index is used directly as an index into the atlas sprite array, so
		// the menu shows the currently selected ball.
		pPlayer.pRenderer.sprite = clStoreAtlasContainer.instance.spritesArray[clGameRefs.pProfileManager.mGetShopIndex()];
	}

	void Update()
	{
		//move
		float speed = 4f;
		// pOffsetY grows without bound; after 10 s it is 40, giving a UV offset of (0, -40).
		pLinePath.pOffsetY += speed * Time.deltaTime;
		pLinePath.pRender.uvOffset = new Vector2(0, -pLinePath.pOffsetY);

		//player
		switch (pPlayer.pDirection)
		{
		case enDirection.Forward:
			{
				pPlayer.pTime += Time.deltaTime;

				// Each leg lasts 2 s while SmoothStep eases x from -0.05 to 0.05; at pTime 1 s
				// alpha is 0.5 and x is 0. SmoothStep clamps alpha above 1, so the frame that ends
				// a leg lands exactly on the end point.
				float duration = 2.0f;
				float alpha = pPlayer.pTime / duration;

				float xPos = Mathf.SmoothStep(-0.05f, 0.05f, alpha);
				pPlayer.pTransform.localPosition = new Vector3(xPos, pPlayer.pTransform.localPosition.y, pPlayer.pTransform.localPosition.z);

				if (alpha >= 1)
				{
					// Carrying the overshoot in seconds keeps the phase for the next leg; with
					// pTime 2.1, alpha is 1.05 and the next leg starts at 0.1 s.
					pPlayer.pTime = (alpha - 1f) * duration;
					pPlayer.pDirection = enDirection.Backward;
				}
			}
			break;

		case enDirection.Backward:
			{
				pPlayer.pTime += Time.deltaTime;

				float duration = 2.0f;
				float alpha = pPlayer.pTime / duration;

				// This mirrors the forward leg, easing from 0.05 back to -0.05.
				float xPos = Mathf.SmoothStep(0.05f, -0.05f, alpha);
				pPlayer.pTransform.localPosition = new Vector3(xPos, pPlayer.pTransform.localPosition.y, pPlayer.pTransform.localPosition.z);

				if (alpha >= 1)
				{
					pPlayer.pTime = (alpha - 1f) * duration;
					pPlayer.pDirection = enDirection.Forward;
				}
			}
			break;
		}

		//hazard
		switch (pHazard.pDirection)
		{
		case enDirection.Forward:
			{
				pHazard.pTime += Time.deltaTime;

				// The z angle eases from 0 to 180 degrees over 1.5 s; at pTime 0.75 s alpha is 0.5
				// and the angle is 90.
				float duration = 1.5f;
				float alpha = pHazard.pTime / duration;

				float rotation = Mathf.SmoothStep(0, 180, alpha);
				pHazard.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

				if (alpha >= 1)
				{
					// Same carry-over as the player: the leftover seconds seed the reverse leg.
					pHazard.pTime = (alpha - 1f) * duration;
					pHazard.pDirection = enDirection.Backward;
				}
			}
			break;

		case enDirection.Backward:
			{
				pHazard.pTime += Time.deltaTime;

				float duration = 1.5f;
				float alpha = pHazard.pTime / duration;

				// This mirrors the forward leg, easing from 180 back to 0 degrees.
				float rotation = Mathf.SmoothStep(180, 0, alpha);
				pHazard.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

				if (alpha >= 1)
				{
					pHazard.pTime = (alpha - 1f) * duration;
					pHazard.pDirection = enDirection.Forward;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns true only with at least 100 shop tokens and products reported available.
	/// requiredState is fixed at true, so the comparison reduces to the products flag: 120 tokens
	/// with products gives true, and 99 tokens gives false.
	/// </summary>
	public bool VerifyBallsCanBePurchasedNow()
	{
		bool requiredState = true;
		bool hasTokens = clGameRefs.pProfileManager.mGetShopTokens() >= 100;
		bool areProductsAvailable = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();
		return (hasTokens && (areProductsAvailable == requiredState));
	}
	#endregion
	#region Base Class Overrides (clSubMenu)
	/// <summary>
	/// The main and top pivots slide in at once and the top-left one with a 0.2 delay;
	/// SpringOutComponents hides all three with no delay.
	/// </summary>
	public override void	SpringInComponents()
	{
		pMainPivot.	SpringToShowingPosition(0);
		pTopPivot.	SpringToShowingPosition(0);
		pTopLeftPivot.	SpringToShowingPosition(0.2f);
	}

	public override void 	SpringOutComponents()
	{
		pMainPivot.	SpringToHiddenPosition(0);
		pTopPivot.	SpringToHiddenPosition(0);
		pTopLeftPivot.	SpringToHiddenPosition(0);
	}

	public override void 	RegisterObservers()
	{
		// The base call comes first, then this menu's notification names; UnRegisterObservers
		// removes the same twelve names.
		base.RegisterObservers ();
		//Notification Registering
		clNotificationCenter.AddObserver(this, "NTF_BTN_PLAY");
		clNotificationCenter.AddObserver(this, "NTF_BTN_LIKE");
		clNotificationCenter.AddObserver(this, "NTF_BTN_TUTORIAL");
		clNotificationCenter.AddObserver(this, "NTF_BTN_RATE_APP");
		clNotificationCenter.AddObserver(this, "NTF_BTN_SHOP");
		clNotificationCenter.AddObserver(this, "NTF_BTN_MISSIONS");
		clNotificationCenter.AddObserver(this, "NTF_BTN_GAME_CENTER");
		clNotificationCenter.AddObserver(this, "NTF_BTN_SOUND");
		clNotificationCenter.AddObserver(this, "NTF_SUB_MAIN_STATS");
		clNotificationCenter.AddObserver(this, "NTF_PUSH_NOTIFICATION_POPUP");
		clNotificationCenter.AddObserver(this, "NTF_DBG_HEYZAP_SUITE");
		clNotificationCenter.AddObserver(this, "NTF_DBG_PUSH_NOTIFICATION");
	}

	public override void 	UnRegisterObservers()
	{
		base.UnRegisterObservers ();
		//Notification Removing
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_PLAY");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_LIKE");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_TUTORIAL");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_RATE_APP");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_SHOP");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_MISSIONS");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_GAME_CENTER");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_SOUND");
		clNotificationCenter.RemoveObserver(this, "NTF_SUB_MAIN_STATS");
		clNotificationCenter.RemoveObserver(this, "NTF_PUSH_NOTIFICATION_POPUP");
		clNotificationCenter.RemoveObserver(this, "NTF_DBG_HEYZAP_SUITE");
		clNotificationCenter.RemoveObserver(this, "NTF_DBG_PUSH_NOTIFICATION");
	}
	#endregion
	#region Notifications
	public void NTF_DBG_HEYZAP_SUITE() 
	{
	}

	public void NTF_BTN_SOUND()
	{
		// Counts sound-button presses and wraps back to 0 on the tenth; the audio toggle runs on
		// every press regardless.
		pCheatCount++;
		if (pCheatCount >= 10) {
			pCheatCount = 0;
		}

		mChangeAudioSetting ();	
	}

	/// <summary>
	/// Sprite 0 shows when sound is enabled and sprite 1 when it is disabled, so soundFxSprites
	/// needs at least two entries.
	/// </summary>
	public void SetSfxState()
	{
		bool audioStatus = clGameRefs.pSoundManager.mGetSoundCapabilities();

		if(audioStatus)
		{
			soundButtonSprite.sprite = soundFxSprites[0];
		}
		else
		{
			soundButtonSprite.sprite = soundFxSprites[1];
		}
	}

	/// <summary>
	/// Flips sound, then sets music to the new sound value, so the two always end up matching even
	/// if they differed before. SetSfxState then refreshes the icon from the new state; enabling
	/// plays a click and restarts the default music, while disabling stops both.
	/// </summary>
	void mChangeAudioSetting ()
	{
		clGameRefs.pSoundManager.mSetSoundCapabilities (!clGameRefs.pSoundManager.mGetSoundCapabilities());
		clGameRefs.pSoundManager.mSetMusicCapabilities(clGameRefs.pSoundManager.mGetSoundCapabilities());

		SetSfxState();

		if (clGameRefs.pSoundManager.mGetSoundCapabilities())
		{
			clGameRefs.pSoundManager.mPlaySound (clGameDefs.cSOUND_CLICK_TAP);
		}
		else
		{
			clGameRefs.pSoundManager.mStopSound ();
		}

		if (clGameRefs.pSoundManager.mGetMusicCapabilities ())
		{
			clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_NAME_DEFAULT, true, 0);
		}
		else
		{
			clGameRefs.pSoundManager.mStopMusic ();
		}
	}

	public void NTF_BTN_GAME_CENTER()
	{
		clGameCenterWrapper.pInstance.mShowLeaderboard ();
	}

	public void NTF_BTN_PLAY()
	{
		clGameRefs.pGameManager.mEventMainMenuBtPlay();
	}

	/// <summary>
	/// Without a connection it shows a localized error popup and returns before any unlock.
	/// Otherwise it calls out through clAndroidTools and silently unlocks shop ball 1 if the
	/// profile does not already own it.
	/// </summary>
	public void NTF_BTN_LIKE()
	{
		//check connection
		if(!clAndroidTools.mIsConnected())
		{
			// Each localized string table is indexed by the current language index; the fourth
			// text slot is left empty.
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK (0,
			                                                              clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
			                                                              clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
			                                                              clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], 
			                                                              string.Empty, true);
			return;
		}
		clAndroidTools.mCallFacebook();

		//unlock ball so user can play it
		if(!clGameRefs.pProfileManager.mGetShopPurchaseState(1))
		{
			clSubShop.UnlockSpecificBallSilent(1);
		}
	}

	/// <summary>
	/// Static so it can run without a menu instance. It opens the store page by URL, then records
	/// the rate flag as 1 in the profile whether or not the user actually rates.
	/// </summary>
	public static void ExecuteRateApp()
	{
		Application.OpenURL("market://details?id=com.example.lineride");
		clGameRefs.pProfileManager.mSetRate(1);
	}

	public void NTF_BTN_RATE_APP()
	{
		ExecuteRateApp();
	}

	public void NTF_BTN_SHOP()
	{
		// The seek flag is only ever set here, never cleared, and only when Start found a
		// purchasable ball.
		if(ballAvailableToUnlock)
		{
			clSubShop.seekBallToUnlock = true;
		}
		clGameRefs.pMenuManager.pScript.RequestMenuIndex(Scene.Shop);
	}

	public void NTF_BTN_MISSIONS()
	{
		clGameRefs.pMenuManager.pScript.RequestMenuIndex(Scene.Missions);
	}

	public void NTF_BTN_TUTORIAL()
	{
		// Replay tutorial
		clGameRefs.pProfileManager.mSetTutorial(true);
		// Saved before play starts, so the tutorial flag is persisted by the time NTF_BTN_PLAY
		// hands over to the game manager.
		clGameRefs.pProfileManager.mSaveData ();

		// Redirect to actually playing the tutorial
		NTF_BTN_PLAY();
	}

	/// <summary>
	/// Loads a prefab by name under the particle resource path, and an empty name does nothing. If
	/// the instance is not a GameObject, the as cast yields null and no setup runs; otherwise it is
	/// named after the particle and placed at aPosition in the parent's local space.
	/// </summary>
	protected void mFireParticle(string aParticle, Vector3 aPosition, Transform theParent)
	{
		if (aParticle.Length > 0)
		{
			string lParticlePath = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
			GameObject lNewParticle = Instantiate(Resources.Load(lParticlePath)) as GameObject;
			
			if (lNewParticle != null)
			{
				lNewParticle.name = aParticle ;
				lNewParticle.transform.parent = theParent ;
				lNewParticle.transform.localPosition = aPosition ;
			}
		}
	}
	public void NTF_SUB_MAIN_STATS()
	{
		// The stats popup is given no title, message or button text.
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK (clPopupManager.cPOPUP_STATS, string.Empty,string.Empty,string.Empty, string.Empty, true);
	}
	#endregion
}
