/*
 * Runs the game-over screen: Start saves the profile, reads this round's score, the best score and
 * the token count, zeroes the on-screen counters, picks which reward offer to show and requests a
 * screen grab for sharing. Update then steps a small state machine that waits for the main pivot
 * to settle and counts each nonzero field up to its target before going idle. Separately, Update
 * enables the buttons once the menu is idle and no press is held. Button presses arrive as
 * notifications whose names match the public NTF_ methods. Most handlers first call CutTheCrap to
 * jump the counters to their final values. The static fields carry the free-gift schedule across
 * game-over screens.
 */
using System;
using UnityEngine;

public class clSubGameOver : clSubMenu
{
	/// <summary>
	/// Filled in one go by mGetScore in Start; when pNewBest is set, pPrevious is the best score
	/// before this round and is where the best-score counter starts.
	/// </summary>
	private struct stScore
	{
		public int pPrevious;
		public int pCurrent;
		public int pBest;
		public bool pNewBest;
	}
	
	/// <summary>
	/// Indices shared by pDataDesc, pDataValues, dataTargetValues and dataBufferValues;
	/// DATA_FIELD_COUNT is the length the loops assume, so both inspector arrays need at least
	/// three entries.
	/// </summary>
	public const int DV_LEVEL_SCORE = 0;
	public const int DV_TOTAL_SCORE = 1;
	public const int DV_TOTAL_STARS = 2;
	public const int DATA_FIELD_COUNT = 3;

	public TextMesh[] pDataDesc;
	public TextMesh[] pDataValues;

	/// <summary>
	/// When 0, the gift is due at once and pays cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
	/// ExecuteGift sets it back to -1 after paying it.
	/// </summary>
	public static int freeGiftOnFirstGameOverState = -1;
	public static bool hasInitializedGiftTimeInFirstRun = false;
	/// <summary>
	/// Seconds added to Time.time to schedule the next gift, paired by index with
	/// cFREE_GIFT_STAR_AMOUNT; currentFreeGiftTurn walks both and wraps to 0 after the last entry.
	/// </summary>
	public static int[] cFREE_GIFT_INTERVALS = new int[] { 300, 600, 1200, 1800, 1800, 1800 };
	public static int[] cFREE_GIFT_STAR_AMOUNT = new int[] { 30, 20, 10, 10, 10, 10 };
	public static int currentFreeGiftTurn = 0;
	
	private stScore pScore;

    public static int oldStarCount;

    /// <summary>
    /// Start moves from STATE_WAIT_STOP_MOVING to STATE_SETUP_NEXT_BANG_FIELD with currentState +=
    /// 1, so those two values must stay consecutive.
    /// </summary>
    private const int STATE_WAIT_STOP_MOVING = 0;
	private const int STATE_SETUP_NEXT_BANG_FIELD = 1;
	private const int STATE_BANG_FIELD = 2;
	private const int STATE_BANG_OVER = 30;
	private const int STATE_IDLE = 40;
	
	public int currentState = 0;
	public int currentFieldIndex = 0;
	
	/// <summary>
	/// The step size is target / 5 with integer division, so a field can take more than five steps:
	/// a target of 23 moves by 4 (4, 8, ... 24), is clamped to 23 and finishes on the sixth step.
	/// </summary>
	private const int INCREMENT_STEPS_PER_FIELD = 5;
	private const float INCREMENT_DELAY_PER_STEP = 0.016f;
	/// <summary>
	/// Final value of each field; dataBufferValues holds the value currently displayed while
	/// counting up.
	/// </summary>
	private int[] dataTargetValues;
	private int[] dataBufferValues;
	private int currentFieldIncrementAmmount;
	private float incrementElapsedTime;
	
	private bool soundCounterFlipState = false;

    private float elapsedTime;

    public clMenuPositionComponent pMainPivot;

	public Texture2D gameIconShare;
	public SpriteRenderer shareFrame;
	public SpriteRenderer sharePicture;

	public clMenuTouchComponent shareCamButton;

	public Transform dataPivotTransform;

	#region Free Coins Logic (Video Ads)
	public Transform currencyPivot;
	public SpriteRenderer currencySprite;
	public GameObject pFreeCoinsPivot;
	private bool freeCoinsButtonIsActive = false;
	#endregion
	#region Video Reward
	int popupIncentivised_ID = 0;
	public clMenuTouchComponent pVideoRewardTouchComponent;
	public TextMesh txtVideoRewardAmount;
	public const int cVIDEO_REWARD_STAR_AMOUNT = 50;
	#endregion
	#region Unlock Random Ball
	public GameObject pUnlockRandomPivot;
	public Color colorUnlockDisabled;
	#endregion
	#region Gift Logic
	public const int cGIFT_INTERVAL_IN_SECONDS = 240;
	/// <summary>
	/// Time.time after which the gift offer becomes available; it is static so the schedule
	/// survives between game-over screens.
	/// </summary>
	public static double nextGiftTime = 0.0D;
	const int cMINUTE = 60;
	/// <summary>
	/// Used in three places: as the first-gift payout, as the token threshold for offering a random
	/// unlock, and as the amount UnlockRandomBall deducts.
	/// </summary>
	public const int cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT = 100;

	public GameObject pGiftPivot;
	public clMenuTouchComponent pFreeGiftTouchComponent;

    #endregion

    #region Try Again Button Enable
    public clMenuColorFader tapToRestartFader;

	#region Try Again Button Enable
	/// <summary>
	/// Disabled in Start and enabled together by Update exactly once; hasEnabledButton records that
	/// this has happened.
	/// </summary>
	public clMenuTouchComponent[] buttonsToActivateArray;
	public bool hasEnabledButton;
	#endregion
	#region Unlock Random Ball
	/// <summary>
	/// Set by the offer evaluation methods. Update reads the gift and video flags to enable those
	/// touch components, and NTF_GO_SHOP_BTN reads the unlock flag.
	/// </summary>
	public bool willActivateUnlockRandomBall = false;
	#endregion
	#region Video Reward
	public bool willActivateVideoReward;
	#endregion
	#region Gift Logic
	public bool willActivateFreeGift = false;
	#endregion
	#endregion

	#region Fade colors
	public clMenuColorFader baseColorFader;
	public clMenuColorFader baseTranspColorFader;
	#endregion

	#region Telbetor Square
	public bool didShowTelbetorSquare = false;
	public Transform telbetorSquarePivot;
    #endregion

    void Start()
	{
		baseColorFader.SetFadedOut();
		baseTranspColorFader.SetFadedOut();
		
		// The flag is static, so the gift timer is initialised once per run rather than once per
		// game-over screen.
		if(!hasInitializedGiftTimeInFirstRun)
		{
			hasInitializedGiftTimeInFirstRun = true;
			
			// We need this to make a free gift trigger early in the first game over state, 
			// so we can hypotheticaly spawn a ball and ask for a review rate
			if(freeGiftOnFirstGameOverState == 0)
			{
				nextGiftTime = Time.time;
			}
			else
			{
				currentFreeGiftTurn = 0;
				// Outside first-gift mode, the first gift is scheduled after
				// cFREE_GIFT_INTERVALS[0] seconds, which is 300.
				nextGiftTime = Time.time + cFREE_GIFT_INTERVALS[currentFreeGiftTurn];
			}
		}
		
		// All inputs start disabled; Update turns them on only once the menu is idle and no mouse
		// button or touch is held.
		hasEnabledButton = false;
		for(int i = 0 ; i < buttonsToActivateArray.Length ; i++)
		{
			buttonsToActivateArray[i].SetInputEnabled(false);
		}

		pFreeGiftTouchComponent.SetInputEnabled(false);
		pVideoRewardTouchComponent.SetInputEnabled(false);

		pDataDesc[DV_LEVEL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_SCORE[clGameData.pLocalization.pLanguageIdx];
		pDataDesc[DV_TOTAL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_BEST[clGameData.pLocalization.pLanguageIdx];
		
		pFreeCoinsPivot.SetActive(false);
		freeCoinsButtonIsActive = false;
		pUnlockRandomPivot.SetActive(false);
		pGiftPivot.SetActive(false);
		
		elapsedTime = 0.0F;
		
		dataTargetValues = new int[DATA_FIELD_COUNT];
		dataBufferValues = new int[DATA_FIELD_COUNT];

		// The profile is saved before the score is read.
		clGameRefs.pProfileManager.mSaveData();
		
		clGameRefs.pProfileManager.mGetScore(out pScore.pPrevious, out pScore.pCurrent, out pScore.pBest, out pScore.pNewBest);

		// level score
		dataTargetValues[DV_LEVEL_SCORE] = pScore.pCurrent;

        // total score
        dataTargetValues[DV_TOTAL_SCORE] = pScore.pBest;

        // total tokens
        dataTargetValues[DV_TOTAL_STARS] = clGameRefs.pProfileManager.mGetShopTokens();

		// Zeroes every buffer and label. The total-score and token fields are then re-seeded
		// below, so their count-up starts from the old values.
		ResetValueFields();
		
        // With previous 120 and a new best of 150, the counter starts at 120 and the step is 150 /
        // 5 = 30, so it reaches 150 in one step. Without a new best, the buffer already equals the
        // target and the field finishes on its first step.
        if (pScore.pNewBest)
        {
            dataBufferValues[DV_TOTAL_SCORE] = pScore.pPrevious;
            pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue(pScore.pPrevious);
        }
        else
        {
            dataBufferValues[DV_TOTAL_SCORE] = pScore.pBest;
            pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue(pScore.pBest);
        }
        // The tokens counter starts at the current balance, which is also its target, so that
        // field completes on its first step.
        dataBufferValues[DV_TOTAL_STARS] = clGameRefs.pProfileManager.mGetShopTokens();

        UpdatePlayerCurrency();

        currentState = STATE_WAIT_STOP_MOVING;
		txtVideoRewardAmount.text = cVIDEO_REWARD_STAR_AMOUNT.ToString();
		EvaluateFreeCoinsOpportunity();
		shareFrame.gameObject.SetActive(false);

		// Request a screen cam capture
		clGameRefs.pMainCamera.pScript.RequestGrabScreen();
		// Update decrements this once per frame; when it reaches 0 it is set to -1 and
		// FinishScreenShareCapture runs, which happens two frames after the grab request.
		waitFramesForCamGrabCounter = 2;
	}
	
	private void ResetValueFields()
	{
		for ( int i = 0 ; i < DATA_FIELD_COUNT ; i++ )
		{	
			dataBufferValues[i] = 0;
			pDataValues[i].text = dataBufferValues[i].ToString();
		}
	}
	
	void Update()
	{
		// A value of -1 means no capture is pending.
		if (waitFramesForCamGrabCounter > 0)
		{
		    waitFramesForCamGrabCounter--;
		    if (waitFramesForCamGrabCounter <= 0)
		    {
		        waitFramesForCamGrabCounter = -1;
		        FinishScreenShareCapture();
		    }
		}
		
		switch ( currentState )
		{
            case STATE_WAIT_STOP_MOVING:
                // Wait till everything's nice and snug in the pivot before we populate the results.
                if (pMainPivot.IsIdle())
                {
					if(didShowTelbetorSquare)
					{
						float scale = clIOSTools.mGetDisplayScaleFactor();
						if(scale == 0.0f)
						{
							Debug.Log("ERROR: Scale factor is zero!");
							scale = 2.0f;
						}
						Debug.Log("Scale factor is  " + scale);

						Debug.Log("Sub game over is idle... Showing square");
						Vector3 koe = clGameRefs.pMenuCamera.pObject.GetComponent<Camera>().WorldToScreenPoint(telbetorSquarePivot.position);
						Debug.Log("Screen WIDTH " + Screen.width + " screen HEIGHT " + Screen.height);
					}

					// Set to -1 because STATE_SETUP_NEXT_BANG_FIELD increments before use, so the
					// first field examined is index 0.
					currentFieldIndex = -1;
					currentState += 1;
				}
				break;
			
			case STATE_SETUP_NEXT_BANG_FIELD:
				currentFieldIndex += 1;
				// Skips fields whose target is 0. Those fields are never animated and keep the
				// text Start gave them. The loop exits when the index runs past DATA_FIELD_COUNT,
				// or after 500 passes.
				int breaker = 0;
				while(true)
				{
					breaker++;
					if(currentFieldIndex >= DATA_FIELD_COUNT)
						break;
					if(dataTargetValues[currentFieldIndex] != 0)
						break;
					currentFieldIndex++;
					if(breaker > 500)
					{
						Debug.Log("WARNING: Loop prevent trigger! Something is wrong...");
						break;
					}
				}
				// When no field remains, the state goes to STATE_BANG_OVER, which moves straight
				// to STATE_IDLE on the next frame.
				if ( currentFieldIndex < DATA_FIELD_COUNT )
				{
					if ( pDataDesc[currentFieldIndex] != null )
					{
						clMenuScaler loc_scaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if ( loc_scaler != null )
							loc_scaler.ScaleIn(false);
					}
					
					if ( pDataValues[currentFieldIndex] != null )
					{
						clMenuScaler loc_scaler =
							pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if ( loc_scaler != null )
							loc_scaler.ScaleIn(false);
					}

                    // For a target of 3, integer division gives 0, so the step is forced to 1 and
                    // the count takes three steps.
                    currentFieldIncrementAmmount = dataTargetValues[currentFieldIndex] / INCREMENT_STEPS_PER_FIELD;
                    if (currentFieldIncrementAmmount <= 0)
                        currentFieldIncrementAmmount = 1;
					incrementElapsedTime = 0.0f;
                    currentState = STATE_BANG_FIELD;
				}
				else
				{
					currentState = STATE_BANG_OVER;
				}
				
				break;
			
			case STATE_BANG_FIELD:
				// Count up
				incrementElapsedTime += Time.deltaTime;
				// A step happens only after more than 0.016 seconds have accumulated, and the
				// timer then resets to 0. The count therefore advances at most once per frame, and
				// more slowly on frames shorter than that.
				if(incrementElapsedTime > INCREMENT_DELAY_PER_STEP)
				{
					soundCounterFlipState = !soundCounterFlipState;
					incrementElapsedTime = 0;
					dataBufferValues[currentFieldIndex] += currentFieldIncrementAmmount;
					
					// Overshoot is clamped to the target. The labels are then scaled out and
					// control returns to the setup state to pick the next field.
					if ( dataBufferValues[currentFieldIndex] >= dataTargetValues[currentFieldIndex] )
					{
						dataBufferValues[currentFieldIndex] = dataTargetValues[currentFieldIndex];
						
						if ( pDataDesc[currentFieldIndex] != null )
						{
							clMenuScaler loc_scaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
							if ( loc_scaler != null )
								loc_scaler.ScaleOut(false);
						}
						
						if ( pDataValues[currentFieldIndex] != null )
						{
							clMenuScaler loc_scaler =
								pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
							if ( loc_scaler != null )
								loc_scaler.SetScaledOut();
						}
						
						currentState = STATE_SETUP_NEXT_BANG_FIELD;
					}
				
					if(currentFieldIndex == DV_TOTAL_STARS)
						pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue(dataBufferValues[currentFieldIndex]) + string.Empty;
					else
						pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue(dataBufferValues[currentFieldIndex]) ;
				}
				break;
			
			case STATE_BANG_OVER:
				currentState = STATE_IDLE;
				break;
			
			case STATE_IDLE:
				break;
		}
		
		// Runs regardless of the count-up state, so buttons can become active mid-count; the
		// handlers call CutTheCrap to finish it.
		if(!hasEnabledButton && clGameRefs.pMenuManager.pScript.IsMenuIdle())
		{
			bool canSetEnabled = true;
			
			if(SystemInfo.deviceType == DeviceType.Desktop)
			{
				if(Input.GetButton("Fire1"))
					canSetEnabled = false;
			}
			
			if(Input.touchCount > 0)
			{
				canSetEnabled = false;
			}
			
			if(canSetEnabled)
			{
				// Offer touch components are enabled only if the evaluation in Start chose them;
				// the rest of the buttons are always enabled here.
				if (willActivateFreeGift)
				{
					pFreeGiftTouchComponent.SetInputEnabled(true);
				}
				if (willActivateVideoReward)
				{
					pVideoRewardTouchComponent.SetInputEnabled(true);
				}
				for(int i = 0 ; i < buttonsToActivateArray.Length ; i++)
				{
					buttonsToActivateArray[i].SetInputEnabled(true);
				}
				hasEnabledButton = true;
			}		
		}        
    }
    #region Sub Menu Spring
    public override void SpringInComponents()
    {
        pMainPivot.SpringToShowingPosition(0.0f);
		baseColorFader.FadeIn(false);
		baseTranspColorFader.FadeIn(false);
    }

    public override void SpringOutComponents()
    {
        pMainPivot.SpringToHiddenPosition(0.0f);
		baseColorFader.FadeOut(false);
		baseTranspColorFader.FadeOut(false);
    }
		


	// ==================================================================================================
	public override void RegisterObservers()
	{
		// Each name registered here matches a public method of the same name in this class.
		// UnRegisterObservers removes the same list, so the two must be edited together.
		base.RegisterObservers();
        clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_TRY_AGAIN_BTN");
		clNotificationCenter.AddObserver(this, "NTF_GAME_CENTER");
		clNotificationCenter.AddObserver(this, "NTF_FACEBOOK_RANT");
		clNotificationCenter.AddObserver(this, "NTF_GAMEOVER_SHARE_GRAB_COMPLETED");
		clNotificationCenter.AddObserver(this, "NTF_EXECUTE_SHARE");
        clNotificationCenter.AddObserver(this, "NTF_GO_SHOP_BTN");
		clNotificationCenter.AddObserver(this, "NTF_FREE_COINS_BTN");
		clNotificationCenter.AddObserver(this, "NTF_VIDEO_REWARD_COMPLETE");
		clNotificationCenter.AddObserver(this, "NTF_UNLOCK_BTN");
		clNotificationCenter.AddObserver(this, "NTF_GIFT_BTN");
        clNotificationCenter.AddObserver(this, "NTF_RESTOREDATAPIVOTS");
        clNotificationCenter.AddObserver(this, "NTF_FACE_LIKE");
        clNotificationCenter.AddObserver(this, "NTF_BTN_RATE_APP");
        clNotificationCenter.AddObserver(this, "NTF_BTN_STATS");
        clNotificationCenter.AddObserver(this, "NTF_REEVALUATE_CHAR_UNLOCK");
	}
	
	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
        clNotificationCenter.RemoveObserver(this, "NTF_GO_MENU_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_TRY_AGAIN_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_GAME_CENTER");
        clNotificationCenter.RemoveObserver(this, "NTF_FACEBOOK_RANT");
        clNotificationCenter.RemoveObserver(this, "NTF_GAMEOVER_SHARE_GRAB_COMPLETED");
        clNotificationCenter.RemoveObserver(this, "NTF_EXECUTE_SHARE");
        clNotificationCenter.RemoveObserver(this, "NTF_GO_SHOP_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_FREE_COINS_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_VIDEO_REWARD_COMPLETE");
		clNotificationCenter.RemoveObserver(this, "NTF_UNLOCK_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_GIFT_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_RESTOREDATAPIVOTS");
        clNotificationCenter.RemoveObserver(this, "NTF_FACE_LIKE");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_RATE_APP");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_STATS");
        clNotificationCenter.RemoveObserver(this, "NTF_REEVALUATE_CHAR_UNLOCK");
	}

    #region Unlock Random Ball
    /// <summary>
    /// Deducts 100 tokens without checking the balance; the unlock pivot is activated only when the
    /// balance is at least 100. Marks a random available product as owned and selected, then saves.
    /// The result screen stays hidden until the popup's OK sends NTF_RESTOREDATAPIVOTS.
    /// </summary>
    private void UnlockRandomBall()
	{
		// Remove stars
		clProfileManagerDefs.stShop shopAux = clGameRefs.pProfileManager.mGetShopData();
			
		shopAux.pTokens -= cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
		
		int randomBallIndex = clGameRefs.pProfileManager.mGetRandomProductForPurchase();

		shopAux.pProduct[randomBallIndex] = true;
		shopAux.pIndex = randomBallIndex;
		// Set before the popup is requested.
		clPopupFunnyUnlock.BallToBeUnlockedIndex = randomBallIndex;
		
		clGameRefs.pProfileManager.mSetShopData(shopAux);
		clGameRefs.pProfileManager.mSaveData();

		UpdatePlayerCurrency();

		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK
		(
			6,
			clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
			string.Empty,
			clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
            "NTF_RESTOREDATAPIVOTS",
			false
		);	

		// Hides the currency and data pivots and snaps the main pivot away; NTF_RESTOREDATAPIVOTS
		// reverses exactly these three steps.
		currencyPivot.gameObject.SetActive(false);
		dataPivotTransform.gameObject.SetActive(false);
		pMainPivot.SnapToHiddenPosition();

		clMissionSystem.NotifyMissionEvent(MissionConsts.AcquireNewBall, 1);

		// In the event that the player has enough stars to buy two balls, we now want to remove that ball for purchase, and re-evaluate unlock
		EvaluateCanUnlockCharacter();
	}

	public void NTF_RESTOREDATAPIVOTS()
	{
        currencyPivot.gameObject.SetActive(true);
        dataPivotTransform.gameObject.SetActive(true);
        pMainPivot.SnapToShowingPosition();
    }

    #endregion

    #region Gift Logic
    private void ExecuteGift()
	{
		// The payout is read before the turn advances. In normal mode turn 0 pays 30 and the next
		// gift comes after cFREE_GIFT_INTERVALS[1], 600 seconds. Turn 5 pays 10, wraps to turn 0
		// and schedules 300 seconds.
		int amountAux = cFREE_GIFT_STAR_AMOUNT[currentFreeGiftTurn];
		if (freeGiftOnFirstGameOverState == 0)
		{
			// First-gift mode pays 100, leaves that mode and restarts the schedule at turn 0.
			amountAux = cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
			
			freeGiftOnFirstGameOverState = -1;
			currentFreeGiftTurn = 0;
			nextGiftTime = Time.time + cFREE_GIFT_INTERVALS[currentFreeGiftTurn];
		}
		else
		{
			// The bound uses the star-amount array's length to index both arrays, so
			// cFREE_GIFT_INTERVALS must be at least as long.
			if(currentFreeGiftTurn < cFREE_GIFT_STAR_AMOUNT.Length - 1)
			{
				currentFreeGiftTurn++;
			}
			else
			{
				currentFreeGiftTurn = 0;
			}
			nextGiftTime = Time.time + cFREE_GIFT_INTERVALS[currentFreeGiftTurn];
		}
		
		// The reward amount is stored before the popup is requested. The popup's OK sends
		// NTF_REEVALUATE_CHAR_UNLOCK, so the new balance can bring up the unlock offer.
		clPopupEarnedStars.rewardAmount = amountAux;
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK
		(
			7,
			clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
			clLocStrings.cLST_POPUP_MSG_YOU_EARNED[clGameData.pLocalization.pLanguageIdx],
			clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
			"NTF_REEVALUATE_CHAR_UNLOCK",
			true
		);		
		
		clGameRefs.pProfileManager.mAddShopTokens(amountAux);
		clGameRefs.pProfileManager.mSaveData();

		UpdatePlayerCurrency();

		clMissionSystem.NotifyMissionEvent(MissionConsts.FreeGift, 1);
	}
	#endregion
	#region Fast forward results
	
	/// <summary>
	/// Skips the count-up by forcing STATE_IDLE and writing every field's final target, including
	/// zero fields. The token field shows the count captured in Start, which is why the unlock and
	/// gift handlers call this before changing tokens and let UpdatePlayerCurrency overwrite it
	/// afterwards.
	/// </summary>
	private void CutTheCrap()
	{
		if(currentState != STATE_IDLE)
		{
			currentState = STATE_IDLE;
			for(int i = 0; i < DATA_FIELD_COUNT; i++)
			{
				if ( pDataDesc[i] != null )
				{
					clMenuScaler loc_scaler = pDataDesc[i].gameObject.GetComponent<clMenuScaler>();
					if ( loc_scaler != null )
						loc_scaler.ScaleOut(false);
				}
				
				if ( pDataValues[i] != null )
				{
					clMenuScaler loc_scaler =
						pDataValues[i].gameObject.GetComponent<clMenuScaler>();
					if ( loc_scaler != null )
						loc_scaler.SetScaledOut();
				}
				pDataValues[i].text = clAuxFunctions.mFormatValue(dataTargetValues[i]);
			}
		}
	}
	#endregion
	
	private void SetDataPivotCenterScreen()
	{
		// Only the local Y changes, to 1.14; X and Z are kept.
		dataPivotTransform.localPosition =
			new Vector3(
				dataPivotTransform.localPosition.x,
				1.14f,
				dataPivotTransform.localPosition.z);
	}

	void UpdatePlayerCurrency()
	{
		// Reads the live token balance, unlike CutTheCrap, which uses the value captured in Start.
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue(clGameRefs.pProfileManager.mGetShopTokens());
    }

	#region Free Coins Logic (Video Ads)
	/// <summary>
	/// At most one offer takes priority. The unlock is shown when the balance is at least 100,
	/// something is left to buy and first-gift mode is off. Otherwise the gift is shown when its
	/// time has passed or first-gift mode is on. Otherwise the video reward is shown if requested
	/// and loaded. With 150 tokens and products left in normal mode, only the unlock appears, even
	/// if a gift is due.
	/// </summary>
	void EvaluateFreeCoinsOpportunity()
	{
		bool hasStarsEnoughToBuyABoll = clGameRefs.pProfileManager.mGetShopTokens() >= cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
		bool gamuHasSomethingToBuy = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();
		bool hasCoolDownExpired = false;
        if (Time.time > nextGiftTime || freeGiftOnFirstGameOverState == 0)
        {
            hasCoolDownExpired = true;
        }

		if (hasStarsEnoughToBuyABoll && gamuHasSomethingToBuy && freeGiftOnFirstGameOverState != 0)
        {
            pUnlockRandomPivot.SetActive(true);
			willActivateUnlockRandomBall = true;

        }
        else
        {
			if (gamuHasSomethingToBuy == false)
			{
				pUnlockRandomPivot.SetActive(false);
			}
			if (hasCoolDownExpired)
			{
                pUnlockRandomPivot.SetActive(false);

				pGiftPivot.SetActive(true);
				willActivateFreeGift = true;
			}
            else if (clGameRefs.pAdManager.pRequest.pVideoReward && clGameRefs.pAdManager.mIsVideoRewardLoaded())
            {
                pUnlockRandomPivot.SetActive(false);
                ShowFreeCoinsVideoAd();
            }
        }
    }
	

	/// <summary>
	/// Can only switch the unlock offer on, never off. It ignores first-gift mode and leaves any
	/// gift or video offer in place.
	/// </summary>
	void EvaluateCanUnlockCharacter()
	{
		bool hasStarsEnoughToBuyABoll = clGameRefs.pProfileManager.mGetShopTokens() >= cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
		bool gamuHasSomethingToBuy = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();

		if (hasStarsEnoughToBuyABoll && gamuHasSomethingToBuy)
		{
			willActivateUnlockRandomBall = true;
			pUnlockRandomPivot.SetActive(true);
		}
	}

	/// <summary>
	/// Sets willActivateVideoReward so that Update enables the video touch component when it
	/// enables the other buttons.
	/// </summary>
	void ShowFreeCoinsVideoAd()
	{
        freeCoinsButtonIsActive = true;
        pFreeCoinsPivot.SetActive(true);
		willActivateVideoReward = true;
    }
    
    void HideFreeCoinsVideoAd()
    {
        freeCoinsButtonIsActive = false;
        pFreeCoinsPivot.SetActive(false);
    }
    #endregion

    #region Video Reward Handling
    /// <summary>
    /// When offline, shows an error popup and keeps the offer visible. Otherwise it finishes the
    /// counters, hides the offer and starts the video; the reward is granted in
    /// NTF_VIDEO_REWARD_COMPLETE.
    /// </summary>
    public void NTF_FREE_COINS_BTN()
    {
        if(!clAndroidTools.mIsConnected())
        {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                0,
                clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
                clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
                clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                string.Empty,
                true);
            return;
        }

        CutTheCrap();
        HideFreeCoinsVideoAd();
        clGameRefs.pAdManager.mShowVideoReward();
    }
	
    public void KillIncentivisedPopup()
    {
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(popupIncentivised_ID);
    }

    /// <summary>
    /// Pays a fixed 50 tokens, saves, then refreshes the token label; the popup's OK re-evaluates
    /// the unlock offer.
    /// </summary>
    public void NTF_VIDEO_REWARD_COMPLETE()
    {
        //Give hardcoded reward
        int amount = cVIDEO_REWARD_STAR_AMOUNT;
        clPopupEarnedStars.rewardAmount = amount;
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
            7,
            clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
            clLocStrings.cLST_POPUP_MSG_YOU_EARNED[clGameData.pLocalization.pLanguageIdx],
            clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
            "NTF_REEVALUATE_CHAR_UNLOCK",
            true);

        clGameRefs.pProfileManager.mAddShopTokens(amount);
        clGameRefs.pProfileManager.mSaveData();

		pDataValues[DV_TOTAL_STARS].text = clGameRefs.pProfileManager.mGetShopTokens().ToString();
        UpdatePlayerCurrency();
    }
    #endregion
    
    #region Button Notifications
    /// <summary>
    /// Only affects buttonsToActivateArray; the gift and video touch components keep their state.
    /// </summary>
    public void DisableButtons()
    {
        for (int i = 0; i < buttonsToActivateArray.Length; i++)
        {
            buttonsToActivateArray[i].SetInputEnabled(false);
        }
    }
    
    public void NTF_GO_MENU_BTN()
	{
		DisableButtons();
		
		CutTheCrap();

		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventGameOverBtMainMenu();
    }
    
    /// <summary>
    /// When the unlock offer was active, flags the shop to seek a ball to unlock before switching
    /// menus.
    /// </summary>
    public void NTF_GO_SHOP_BTN()
	{
		CutTheCrap();
		if (willActivateUnlockRandomBall)
		{
			clSubShop.seekBallToUnlock = true;
		}
		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventBtShop();
	}
	
    public void NTF_TRY_AGAIN_BTN()
	{
		CutTheCrap();

		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventGameOverBtPlayAgain();
	}

    public void NTF_GAME_CENTER()
	{
		CutTheCrap();
		clGameCenterWrapper.pInstance.mShowLeaderboard();
	}

    /// <summary>
    /// Blocks the share button and repeats the capture path from Start: a new grab, then
    /// FinishScreenShareCapture two frames later.
    /// </summary>
    public void NTF_FACEBOOK_RANT()
	{
		shareCamButton.SetInputEnabled(false);
		CutTheCrap();


		clGameRefs.pMainCamera.pScript.RequestGrabScreen();
		waitFramesForCamGrabCounter = 2;
	}
    #endregion

    #region Share Handling
	/// <summary>
	/// -1 means idle and a positive value is frames left to wait. Start and NTF_FACEBOOK_RANT set
	/// it to 2, and Update counts it down.
	/// </summary>
	public int waitFramesForCamGrabCounter = -1;

	/// <summary>
	/// Prepares the share layout with this round's score and the best score, then asks for a grab
	/// that reports back through NTF_GAMEOVER_SHARE_GRAB_COMPLETED.
	/// </summary>
	public void FinishScreenShareCapture()
	{
		clShareBuffer.instance.SetupPivot_ScoreShare(pScore.pCurrent, pScore.pBest);
		clShareBuffer.instance.RequestGrabScreen(false, "NTF_GAMEOVER_SHARE_GRAB_COMPLETED");
	}
	
	public void NTF_GAMEOVER_SHARE_GRAB_COMPLETED()
	{
		if (clShareBuffer.instance.canShareImage)
		{
			gameIconShare = clShareBuffer.instance.shareImage;
			if (gameIconShare != null)
			{
				// Takes a 512 by 512 region from the texture's origin with a centred pivot at 100
				// pixels per unit; the preview frame appears only if a sprite was created.
				Sprite sprite = Sprite.Create(gameIconShare, new Rect(0f, 0f, 512f, 512f), new Vector2(0.5f, 0.5f), 100f);
				if (sprite != null)
				{
					sharePicture.sprite = sprite;
                    shareFrame.gameObject.SetActive(true);
				}
			}
		}
	}

	public void NTF_EXECUTE_SHARE()
	{
		// The message quotes this round's score, not the best.
		int scoreThroughout = dataTargetValues[DV_LEVEL_SCORE];
		// If no grab has completed, gameIconShare still holds whatever texture was assigned in the
		// inspector.
		string finalMessage = "I just scored " + scoreThroughout + " in #LineRide !";

		clAndroidTools.ShareScreenshot(gameIconShare, finalMessage, string.Empty);
		clMissionSystem.NotifyMissionEvent(MissionConsts.Share, 1);

		Debug.Log("Shared: " + finalMessage);
	}
	
	/// <summary>
	/// When offline, shows the same error popup as the video reward and grants nothing. Otherwise
	/// it calls out, then silently unlocks product 1 if it is not already owned.
	/// </summary>
	public void NTF_FACE_LIKE()
	{
		if(!clAndroidTools.mIsConnected())
		{
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
				0,
				clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
				clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
				clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
				string.Empty,
				true);
			return;
		}
		
		clAndroidTools.mCallFacebook();
		
		if(!clGameRefs.pProfileManager.mGetShopPurchaseState(1))
		{
			clSubShop.UnlockSpecificBallSilent(1);
		}
	}
	#endregion
	
	/// <summary>
	/// The pivot is hidden before the unlock so the offer cannot be pressed a second time.
	/// </summary>
	public void NTF_UNLOCK_BTN()
	{
		CutTheCrap();
		pUnlockRandomPivot.SetActive(false);
		UnlockRandomBall();
	}
	
	public void NTF_GIFT_BTN()
	{
		CutTheCrap();
		pGiftPivot.SetActive(false);
		ExecuteGift();
	}
    public void NTF_BTN_RATE_APP()
    {
        clSubMain.ExecuteRateApp();
    }
    public void NTF_BTN_STATS()
    {
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
			clPopupManager.cPOPUP_STATS,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			true);
    }

	public void NTF_REEVALUATE_CHAR_UNLOCK()
	{
		EvaluateCanUnlockCharacter();
	}

    /// <summary>
    /// An empty name does nothing. Otherwise it loads the prefab at cPREFAB_PARTICLE_PATH plus the
    /// name, and names, parents and positions the instance only if the loaded object is a
    /// GameObject.
    /// </summary>
    protected void mFireParticle(string aParticle, Vector3 aPosition, Transform theParent)
    {
        if (aParticle.Length > 0)
        {
            string prefabAuxPath = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
            GameObject theObject = UnityEngine.Object.Instantiate(Resources.Load(prefabAuxPath)) as GameObject;
            if (theObject != null)
            {
                theObject.name = aParticle;
                theObject.transform.parent = theParent;
                theObject.transform.localPosition = aPosition;
            }
        }
    }
	#endregion
}
