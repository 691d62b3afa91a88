/*
 * Runs the game's top-level flow as a state machine polled from Update: pPrgCtrl picks which step
 * machine runs each frame (menu fade, start sequence, reset chain or game-over delay), and each of
 * these keeps its own enum step. A run is built by mPlayGame, which instantiates the scene
 * manager, HUD, player and tutorial into the shared clGameRefs slots. The button events only set
 * state fields, so their work happens on later frames. A reset fades out, resets the data
 * managers, destroys the run objects and then continues to the destination stored in pResetTarget.
 * Nothing runs until mStart moves pPrgCtrl off Null.
 */
using UnityEngine;

public class clGameManager : MonoBehaviour {

	private enum enPrgCtrl {
		Null,
		Idle,
		Start,
		MainMenu,
		Play,
		Reset,
		Victory,
		GameOver
	}

	private enum enMenuCtrl {
		Null,
		FadeIn,
		Idle,
		FadeOut
	}

	private enum enStartSeq {
		Null,
		FadeIn,
		Enter,
		PlayerControl
	}

	private enum enResetGame {
		Null,
		FadeOut,
		ResetData,
		DestroyObjs,
		MainMenu,
		Shop,
		PlayLevel
	}

	private const float cGAMEOVER_TIMEOUT_INTERSTITIAL = 5.0f;
	private const float cGAMEOVER_TIMEOUT_POPMSG = 2.0f;

	/// <summary>
	/// Update does nothing while this is false; Start sets it to true.
	/// </summary>
	private bool pEnabled;
	/// <summary>
	/// Top-level state read by Update; Null, Idle and Play do no work there, so during play the
	/// state changes only through the event methods.
	/// </summary>
	private enPrgCtrl pPrgCtrl;
	private enStartSeq pStartSeq;
	/// <summary>
	/// Current step of the reset chain; after DestroyObjs it jumps to pResetTarget, which must be
	/// MainMenu, Shop or PlayLevel for the chain to finish.
	/// </summary>
	private enResetGame pResetGame;
	private enResetGame pResetTarget;
	private enMenuCtrl pMainMenu;

	private int pPopUpInterID;
	/// <summary>
	/// Seconds counted by mGameOver since mEventPlayerGameOver set it to zero.
	/// </summary>
	private float pDelayCounter;
	/// <summary>
	/// Copy of Time.deltaTime taken in Update only on frames that are not paused, so paused frames
	/// add nothing to pDelayCounter.
	/// </summary>
	private float pDeltaTime;

	/// <summary>
	/// When true, mEventPlayerPoints ignores scoring.
	/// </summary>
	private bool pTutorial;

	/// <summary>
	/// Unlike mCreateHUD and mCreateTutorial, this method and mCreatePlayer instantiate on every
	/// call and overwrite their clGameRefs slot.
	/// </summary>
	private void mCreateSceneManager() {
		string __path = "Managers/SceneManager";
		// Loads the prefab from a Resources folder and clones it; the holder then wraps the clone
		// so callers reach its script through pScript.
		GameObject __obj = Instantiate(Resources.Load(__path)) as GameObject;
		__obj.name = "SceneManager";
		clGameRefs.pSceneManager = new clGenericHolder<clSceneManager>();
		clGameRefs.pSceneManager.mAssign(ref __obj);
	}

	private void mCreatePlayer() {
		string __path = "Game/Players/Player";
		GameObject __obj = Instantiate(Resources.Load(__path)) as GameObject;
		__obj.name = "Player";
		// Parents the player under the playfield's folder for player elements, so
		// clGameRefs.pPlayfield must already be set when a run starts.
		__obj.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PLAYER);
		clGameRefs.pPlayer = new clGenericHolder<clPlayer>();
		clGameRefs.pPlayer.mAssign(ref __obj);
    }

	private void mCreateTutorial() {
		// Created only when the slot is empty; mHoldersDestroy clears it at the end of each run,
		// so the next run gets a fresh instance.
		if (clGameRefs.pTutorial == null) {
			string __path = "Tutorial";
			GameObject __obj = Instantiate(Resources.Load(__path)) as GameObject;
			clGameRefs.pTutorial = new clGenericHolder<clTutorial>();
			clGameRefs.pTutorial.mAssign(ref __obj);
		}
	}

	private void mCreateHUD() {
		if (clGameRefs.pHUD == null) {
			string __path = "HUD";
			GameObject __obj = Instantiate(Resources.Load(__path)) as GameObject;
			clGameRefs.pHUD = new clGenericHolder<clHUD>();
			clGameRefs.pHUD.mAssign(ref __obj);
		}
	}

	private void mCreateMainMenu() {
		if (clGameRefs.pMenuManager == null) {
			// The first call finds the menu object already in the scene by name and initializes
			// it; later calls reuse it and only ask for the main menu.
			GameObject __menu = GameObject.Find("MenuManager");
			clGameRefs.pMenuManager = new clGenericHolder<clMenuManager>();
			clGameRefs.pMenuManager.mAssign(ref __menu);
			clGameRefs.pMenuManager.pScript.Initialize();
		} else {
			clGameRefs.pMenuManager.pScript.RequestMenuIndex(Scene.MainMenu);
		}
		// Default music is started only when nothing is playing.
		if (!clGameRefs.pSoundManager.mIsMusicPlaying()) clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_DEFAULT, true, 0);
	}

	/// <summary>
	/// Uses both holders without null checks, so it must run before mHoldersDestroy clears them, as
	/// it does in the reset FadeOut step.
	/// </summary>
	private void mHoldersEnabled(bool aEnable) {
		clGameRefs.pSceneManager.pScript.mEnabled(aEnable);
		clGameRefs.pHUD.pScript.mEnabled(aEnable);
	}

	/// <summary>
	/// Unity destroys these objects at the end of the frame, but each slot is nulled at once, so
	/// the create methods' null checks build new instances for the next run.
	/// </summary>
	private void mHoldersDestroy() {
		// ===== TUTORIAL ==============================================
		if (clGameRefs.pTutorial != null) {
			Destroy(clGameRefs.pTutorial.pObject);
			clGameRefs.pTutorial = null;
		}
		// ===== SCENE MANAGER =========================================
		if (clGameRefs.pSceneManager != null) {
			Destroy(clGameRefs.pSceneManager.pObject);
			clGameRefs.pSceneManager = null;
		}
		// ===== HUD (HEAD UP DISPLAY) ==================================
		if (clGameRefs.pHUD != null) {
			Destroy(clGameRefs.pHUD.pObject);
			clGameRefs.pHUD = null;
		}
		// ===== PLAYER ================================================
		if (clGameRefs.pPlayer != null) {
			Destroy(clGameRefs.pPlayer.pObject);
			clGameRefs.pPlayer = null;
		}
	}

	private void mCreateShop() {
		clGameRefs.pMenuManager.pScript.RequestMenuIndex(Scene.Shop);
	}

	// === GAME CENTER METHODS ======================================================

    private void mGameCenterPostScore()
    {
        // Reads the best score back from the profile; mEventPlayerGameOver calls this only after
        // writing and saving the run's score.
        long score = clGameRefs.pProfileManager.mGetScoreBest();
        string leaderboard = "SCORE";
        clGameCenterWrapper.pInstance.mReportScore(score, leaderboard);
    }


	// === INITIATE/START ===========================================================

	private void mInitiate() {
		// FLAGS
		pDelayCounter = 0;
		// GAME CONTROL
		pStartSeq = enStartSeq.Null;
		pResetGame = enResetGame.Null;
		pMainMenu = enMenuCtrl.Null;
		// Leaves the program idle; each caller in mGameReset sets pPrgCtrl again right after, or
		// mPlayGame sets it to Start.
		pPrgCtrl = enPrgCtrl.Null;
	}

	private void mMainMenu() {
		// Runs only while pPrgCtrl is MainMenu; FadeIn waits for the fader, and Idle waits for
		// mEventMainMenuBtPlay to switch to FadeOut.
		switch(pMainMenu) {
			case enMenuCtrl.FadeIn:
				// mFade is polled every frame, and the step advances only once it returns false.
				if (!clScreenFader.mFade(
					-10, 
					Color.black, 
					1.0f, 
					0.0f, 
					1.0f, 
					true
				)) {
					pMainMenu = enMenuCtrl.Idle;
				}
				break;
			case enMenuCtrl.Idle:
				break;
			case enMenuCtrl.FadeOut:
				if (!clScreenFader.mFade(
					-10, 
					Color.black, 
					0.0f, 
					1.0f, 
					0.5f, 
					false
				)) {
					// Once the fade-out ends, menu music stops and the run is built on this same
					// frame.
					clGameRefs.pSoundManager.mStopMusic();
					pMainMenu = enMenuCtrl.Null;
					mPlayGame();
				}
				break;
		}
	}

	private void mPlayGame() {
		// Game data is reset first so the mode and running flag set next are not wiped.
		clGameData.mReset();
		clGameData.pGame.pMode = clGameData.enGameMode.Normal;
		clGameData.pGame.pRunning = true;
		clMissionSystem.ResetMissionSlotsForNewRun();
		// All four run objects exist before the state moves to Start, because mStartSequence and
		// the event methods use their clGameRefs slots.
		mCreateSceneManager();
		mCreateHUD();
		mCreatePlayer();
		mCreateTutorial();
		clGameRefs.pPathManager.mShowPath();
		clGameRefs.pPointsManager.mSetPoints();
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_START,0.1f);
		// Update calls mStartSequence from the next frame on.
		pStartSeq = enStartSeq.FadeIn;
		pPrgCtrl = enPrgCtrl.Start;
	}

	private void mStartSequence() {
		switch (pStartSeq) {
			case enStartSeq.FadeIn:
				if (!clScreenFader.mFade(
					-10, 
					Color.black, 
					1.0f, 
					0.0f, 
					1.0f, 
					true
				)) {
					clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_GAME, true, 0);
					pStartSeq = enStartSeq.PlayerControl;
				}
				break;
			case enStartSeq.PlayerControl:
				// Hands control to the player: the scene enters building mode, the camera is set
				// to move, the player is enabled, and the state becomes Play.
				clGameRefs.pSceneManager.pScript.mModeBuilding();
				clGameRefs.pMainCamera.pScript.mSetCtrlToMove();
				clGameRefs.pPlayer.pScript.mEnabled(true);
				pStartSeq = enStartSeq.Null;
				pPrgCtrl = enPrgCtrl.Play;
				break;
		}
	}

	private void mGameReset() {
		// One step runs per frame. For Play Again the trace is FadeOut (several frames), then
		// ResetData, then DestroyObjs, then PlayLevel, which calls mPlayGame and leaves pPrgCtrl
		// at Start.
		switch(pResetGame) {
			case enResetGame.FadeOut:
				if (!clScreenFader.mFade(-10, Color.black, 0.0f, 1.0f, 0.5f, false)) {
					// Scene manager and HUD are disabled once the screen is fully black, before
					// any data is reset.
					mHoldersEnabled(false);
					pResetGame = enResetGame.ResetData;
				}
				break;
			case enResetGame.ResetData:
				clGameData.mReset();
				clGameRefs.pMainCamera.pScript.mReset();
				clGameRefs.pSoundManager.mReset(false, true);
				clGameRefs.pPatternManager.mReset();
				clGameRefs.pPlayfield.mReset();
				clGameRefs.pPathManager.mReset();
				clGameRefs.pPointsManager.mReset();
				clGameRefs.pAssetManager.mReset();
				pResetGame = enResetGame.DestroyObjs;
				break;
			case enResetGame.DestroyObjs:
				mHoldersDestroy();
				// Forces a garbage collection while the screen is black, right after the run
				// objects are dropped.
				System.GC.Collect();
				// Continues with the destination chosen by the event method that started the
				// reset.
				pResetGame = pResetTarget;
				break;
			case enResetGame.MainMenu:
				mInitiate();
				mCreateMainMenu();
				pMainMenu = enMenuCtrl.FadeIn;
				pPrgCtrl = enPrgCtrl.MainMenu;
				break;
			case enResetGame.Shop:
				mInitiate();
				// The shop uses the same MainMenu state and fade-in as the main menu and only
				// requests a different menu.
				mCreateShop();
				pMainMenu = enMenuCtrl.FadeIn;
				pPrgCtrl = enPrgCtrl.MainMenu;
				break;
			case enResetGame.PlayLevel:
				mInitiate();
				mPlayGame();
				break;
		}
	}

	private void mVictory() {
		// Requests menu index 2, the same index mRequestGameOverMenu uses, and sets Null so this
		// runs once.
		clGameRefs.pMenuManager.pScript.RequestMenuIndex(2);
		pPrgCtrl = enPrgCtrl.Null;
	}

	private void mGameOver() {
		// Example: at 60 frames per second each frame adds about 0.0167 s, so the checks below
		// start after about 30 frames.
		pDelayCounter += pDeltaTime; 
		if (pDelayCounter >= 0.5f) {
			// When an interstitial is requested and loaded, it is shown and the state becomes
			// Idle, which is the only state in which mShowGameResults acts; otherwise the results
			// menu is requested at once.
			if(clGameRefs.pAdManager.pRequest.pInterstitial) {
				if(clGameRefs.pAdManager.mIsInterstitialLoaded()) {
					clGameRefs.pAdManager.mShowInterstitial();
					pPrgCtrl = enPrgCtrl.Idle;
				} else {
					mRequestGameOverMenu();
				}
			} else {
				mRequestGameOverMenu();
			}
		}
	}
		
	private void mRequestGameOverMenu() {
		// Hides the ad control, shows menu index 2 and sets Null, so mGameOver stops being called.
		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestMenuIndex(2);
		pPrgCtrl = enPrgCtrl.Null;
	}



	// === PUBLICS ==================================================================

	public void mShowGameResults() {
		// Acts only while Idle after an interstitial, with the run over and menu index 2 not
		// already active; it then sets Null, so later calls do nothing.
		if (pPrgCtrl == enPrgCtrl.Idle) {
			if (!clGameData.pGame.pRunning) {
				if (clGameRefs.pMenuManager.pScript.activeSubMenuIndex != 2) {
					mRequestGameOverMenu();
				}
			}
		}
	}

	public void mStart() {
		// Shows the banner and opens the main menu with a fade-in; until this is called pPrgCtrl
		// stays Null and Update does nothing.
		clGameRefs.pAdManager.mShowBanner();
		mCreateMainMenu();
		pMainMenu = enMenuCtrl.FadeIn;
		pPrgCtrl = enPrgCtrl.MainMenu;
	}

    public void mEventPlayerPoints() {
		// Otherwise the score goes up by one, then the HUD text and the points manager are
		// refreshed.
		if (pTutorial) return;
        clGameData.pProperties.pScore++;
        clGameRefs.pHUD.pScript.mUpdateValues();
        clGameRefs.pPointsManager.mSetPoints();
    }

    public void mEventPlayerCoins()
    {
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_TOKEN);
        // Tokens are counted here for this run only; the HUD adds them to the profile's saved
        // tokens, and mEventPlayerGameOver moves them into the profile.
        clGameData.pProperties.pTokens++;
        clGameRefs.pHUD.pScript.mUpdateValues();
    }

	public void mEventBtTutorial() {
		clGameRefs.pMenuManager.pScript.RequestMenuIndex(3);
	}

	public void mEventMainMenuBtPlay() {
		// Clears the menu and starts the fade-out handled in mMainMenu, which then builds the run.
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		pMainMenu = enMenuCtrl.FadeOut;
	}

	public void mEventPlayerGameOver() {

        // Switches back to the default music for the game-over screen.
        clGameRefs.pSoundManager.mStopMusic();
        clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_DEFAULT, true, 0);
        clGameRefs.pAdManager.mAvaliate();
		// data reset
		clGameData.pGame.pRunning = false;
		// cam control
		clGameRefs.pMainCamera.pScript.mSetCtrlToIdle();
		// hud
		clGameRefs.pHUD.pScript.mHide();
		// tutorial
		clGameRefs.pTutorial.pScript.mHide();
        pPopUpInterID = -1;
        // Score and run tokens are written to the profile and saved before missions are evaluated
        // and the best score is posted.
        clGameRefs.pProfileManager.mSetScore(clGameData.pProperties.pScore);
		clGameRefs.pProfileManager.mAddShopTokens(clGameData.pProperties.pTokens);
        clGameRefs.pProfileManager.mSaveData();
		clMissionSystem.EvaluateMissionSlotsCompletion();

		mGameCenterPostScore();

		// TIMERS
		pDelayCounter = 0.0f; 
		// pDelayCounter is zeroed before this, so mGameOver waits the full delay counted from this
		// frame.
		pPrgCtrl = enPrgCtrl.GameOver; // MUST BE LAST LINE
	}

	public void mEventBtShop() {
		// This event and the two game-over button events start the same reset chain and differ
		// only in the destination stored in pResetTarget.
		pResetGame = enResetGame.FadeOut;
		pResetTarget = enResetGame.Shop;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	public void mEventGameOverBtMainMenu() {
		pResetGame = enResetGame.FadeOut;
		pResetTarget = enResetGame.MainMenu;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	public void mEventGameOverBtPlayAgain() {
		pResetGame = enResetGame.FadeOut;
		pResetTarget = enResetGame.PlayLevel;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	// === UNITY METHODS ============================================================

	void Awake() {
		// Registers this object with clNotificationCenter under NTF_PAUSE.
		clNotificationCenter.AddObserver(this, "NTF_PAUSE");
	}

	// Use this for initialization
	void Start() {
		// Publishes this instance in clGameRefs so other objects can send it events.
		clGameRefs.pGameManager = transform.GetComponent<clGameManager>();
		pEnabled = true;
		pPrgCtrl = enPrgCtrl.Null;
	}

	// Update is called once per frame
	void Update() {
		if (pEnabled) {
			// Nothing advances while clGameData.pPaused is set, including the game-over delay.
			if (!clGameData.pPaused) {
				pDeltaTime = Time.deltaTime;
				switch (pPrgCtrl) {
					case enPrgCtrl.Idle:
						break;
					case enPrgCtrl.MainMenu:
						mMainMenu();
						break;
					case enPrgCtrl.Start:
						mStartSequence();
						break;
					case enPrgCtrl.Play:
						break;
					case enPrgCtrl.Reset:
						mGameReset();
						break;
					case enPrgCtrl.Victory:
						mVictory();
						break;
					case enPrgCtrl.GameOver:
						mGameOver();
						break;
				}
			}
		}
	}

}
