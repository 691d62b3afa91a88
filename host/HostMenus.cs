// The menus of the startup scene: the menu manager with its sub-menu prefabs (0 main, 1 missions, 2 game over,
// 3 tutorial, 5 shop), the popup prefabs (types 0, 3, 6, 7, 13) and the shop/mission cards. Every button is
// named after the notification it posts and sits in its own cell of a grid in the menu camera's view; the
// popup button's cell (y 1.2) and the screen centre are kept free of sub-menu buttons.
using System.Collections.Generic;
using UnityEngine;
using static HostScene;

public static class HostMenus
{
	// Button cells (x, y) in the menu camera's view, used in this order on each screen.
	static readonly float[] cCOLUMNS = { -2.1f, 0f, 2.1f };
	static readonly float[] cROWS = { -1.4f, -2.4f, -3.4f, -4.4f, 3.6f, 4.6f };
	/// <summary>
	/// The popup's OK button sits at this y in every popup that has one. No row in cROWS uses it,
	/// so sub-menu buttons never land on the popup button's cell.
	/// </summary>
	const float cPOPUP_BUTTON_Y = 1.2f;
	/// <summary>
	/// The popup types that get a prefab. Each value is used directly as an index into sPopups, so
	/// clPopupManager.cPOPUP_STATS + 1 must be larger than the biggest value here (13).
	/// </summary>
	static readonly int[] cPOPUP_TYPES = { 0, 3, 6, 7, 13 };

	/// <summary>
	/// A shared cursor for mButton's grid. mSubMenu resets it, so each screen's buttons fill cells
	/// from cell 0 onward, in the order they are created, whatever pivot they hang from.
	/// </summary>
	static int sCell;
	static GameObject[] sSubMenus;
	static GameObject[] sPopups;
	static clFadeShadow sShadow;

	// Prefab assets (EngineHost.BuildingAssets is on).
	public static void BuildAssets()
	{
		// Each builder below calls mSubMenu, which resets sCell, so their call order does not
		// change button placement.
		sSubMenus = new GameObject[6];
		sSubMenus[Scene.MainMenu] = mMain();
		sSubMenus[Scene.Missions] = mMissions();
		sSubMenus[2] = mGameOver();
		sSubMenus[3] = mTutorial();
		sSubMenus[Scene.Shop] = mShop();
		// Entries whose index is not in cPOPUP_TYPES stay null.
		sPopups = new GameObject[clPopupManager.cPOPUP_STATS + 1];
		foreach (int wType in cPOPUP_TYPES) sPopups[wType] = mPopup(wType);
		// The fade shadow has no parent. Its clFadeShadow keeps the same object's clMenuColorFader
		// as its fader.
		clMenuColorFader wFader = mColorFader("FadeShadow", null);
		sShadow = wFader.gameObject.AddComponent<clFadeShadow>();
		sShadow.fader = wFader;
	}

	// The scene object "MenuManager" with its popup manager.
	public static void BuildScene()
	{
		// This reads the statics that BuildAssets fills, so BuildAssets must run first.
		// HostScene.Build calls it in the asset phase and calls this method later, in the scene
		// phase.
		clMenuManager wManager = mObj("MenuManager", null).AddComponent<clMenuManager>();
		wManager.pSubMenuPrefabs = sSubMenus;
		wManager.SubMenuShadowPrefab = sShadow;
		wManager.pPopupManager = mAdd<clPopupManager>("PopupManager", wManager.transform);
		wManager.pPopupManager.pPopupPrefabs = sPopups;
	}

	// ---- helpers --------------------------------------------------------------------------------------

	static T mSubMenu<T>(string aName) where T : clSubMenu
	{
		// Restarts the button grid so this screen's first button takes cell 0, at (-2.1, -1.4).
		sCell = 0;
		T wMenu = new GameObject(aName).AddComponent<T>();
		wMenu.pMenuName = aName;
		return wMenu;
	}

	static clMenuPositionComponent mPivot(string aName, Component aMenu)
	{
		return mAdd<clMenuPositionComponent>(aName, aMenu.transform);
	}

	// A button in the next free cell: sprite, collider and the touch component posting its name.
	static GameObject mButton(string aNotification, Component aParent)
	{
		// Three columns and six rows give 18 cells; a 19th button on one screen would index past
		// cROWS and throw. For example, sCell 7 gives column 7 % 3 = 1 (x 0) and row 7 / 3 = 2 (y
		// -3.4).
		Vector3 wCell = new Vector3(cCOLUMNS[sCell % cCOLUMNS.Length], cROWS[sCell / cCOLUMNS.Length], 0f);
		sCell++;
		GameObject wButton = mSpriteRenderer(aNotification, aParent.transform).gameObject;
		// The cell is added to the parent's world position, not set as a local offset. So the
		// parent's own offset moves the button with it.
		wButton.transform.position = aParent.transform.position + wCell;
		// A solid 1.8 × 0.8 box. Cells are 2.1 apart across and at least 1.0 apart down, so
		// neighbouring buttons never overlap.
		mBox(wButton, 1.8f, 0.8f, false);
		wButton.AddComponent<clMenuTouchComponent>().pNotification = aNotification;
		return wButton;
	}

	static clMenuTouchComponent mTouch(string aNotification, Component aParent)
	{
		// Same as mButton, but it returns the touch component for fields that store it.
		return mButton(aNotification, aParent).GetComponent<clMenuTouchComponent>();
	}

	static clMenuColorFader mColorFader(string aName, Transform aParent)
	{
		return mSpriteRenderer(aName, aParent).gameObject.AddComponent<clMenuColorFader>();
	}

	// ---- sub-menus --------------------------------------------------------------------------------------

	static GameObject mMain()
	{
		clSubMain wMenu = mSubMenu<clSubMain>("SubMain");
		wMenu.pMainPivot = mPivot("MainPivot", wMenu);
		wMenu.pTopPivot = mPivot("TopPivot", wMenu);
		wMenu.pTopLeftPivot = mPivot("TopLeftPivot", wMenu);
		mButton("NTF_BTN_PLAY", wMenu.pMainPivot);
		wMenu.shopScaler = mButton("NTF_BTN_SHOP", wMenu.pMainPivot).AddComponent<clMenuScaler>();
		// Play and shop take cells 0 and 1, and these five take cells 2 to 6. The sound and
		// game-center buttons that follow take cells 7 and 8, even though they sit on other
		// pivots.
		foreach (string wName in new[] { "NTF_BTN_TUTORIAL", "NTF_BTN_RATE_APP", "NTF_BTN_LIKE", "NTF_SUB_MAIN_STATS", "NTF_BTN_MISSIONS" }) mButton(wName, wMenu.pMainPivot);
		wMenu.soundButtonSprite = mButton("NTF_BTN_SOUND", wMenu.pTopPivot).GetComponent<SpriteRenderer>();
		mButton("NTF_BTN_GAME_CENTER", wMenu.pTopLeftPivot);
		// Two loose sprites, not placed in the scene, for the menu's sound toggle to swap in.
		wMenu.soundFxSprites = mArray(2, i => mSprite());
		wMenu.logoSprite = mSpriteRenderer("Logo", wMenu.pTopPivot.transform, 0f, 2.6f);
		wMenu.pLinePath.pTransform = mObj("MenuLine", wMenu.pMainPivot.transform).transform;
		wMenu.pLinePath.pRender = wMenu.pLinePath.pTransform.gameObject.AddComponent<Dreamteck.Splines.SplineRenderer>();
		wMenu.pPlayer.pRenderer = mAdd<SpriteRenderer>("MenuBall", wMenu.pMainPivot.transform, 0f, 0.5f);
		wMenu.pPlayer.pTransform = wMenu.pPlayer.pRenderer.transform;
		wMenu.pHazard.pTransform = mSpriteRenderer("MenuHazard", wMenu.pMainPivot.transform, 0f, -0.5f).transform;
		return wMenu.gameObject;
	}

	static GameObject mGameOver()
	{
		clSubGameOver wMenu = mSubMenu<clSubGameOver>("SubGameOver");
		wMenu.baseColorFader = mColorFader("Base", wMenu.transform);
		wMenu.baseTranspColorFader = mColorFader("BaseTransp", wMenu.transform);
		wMenu.pMainPivot = mPivot("MainPivot", wMenu);
		Transform wPivot = wMenu.pMainPivot.transform;
		wMenu.dataPivotTransform = mObj("DataPivot", wPivot).transform;
		string[] wFields = { "Score", "Best", "Tokens" };
		// Three label rows at y 2.6, 2.0 and 1.4 (step 0.6). Descriptions sit at x -1 and values
		// at x 1, in the order Score, Best, Tokens.
		wMenu.pDataDesc = mArray(3, i => mText(wFields[i] + "Desc", wMenu.dataPivotTransform, -1f, 2.6f - i * 0.6f));
		wMenu.pDataValues = mArray(3, i => mText(wFields[i] + "Value", wMenu.dataPivotTransform, 1f, 2.6f - i * 0.6f));
		wMenu.currencyPivot = mObj("CurrencyPivot", wPivot, 0f, 0.5f).transform;
		wMenu.currencySprite = mSpriteRenderer("CurrencySprite", wMenu.currencyPivot);
		List<clMenuTouchComponent> wButtons = new List<clMenuTouchComponent>();
		// These seven take cells 0 to 6 of the game-over screen.
		foreach (string wName in new[] { "NTF_TRY_AGAIN_BTN", "NTF_GO_MENU_BTN", "NTF_GO_SHOP_BTN", "NTF_GAME_CENTER", "NTF_FACE_LIKE", "NTF_BTN_RATE_APP", "NTF_BTN_STATS" }) {
			wButtons.Add(mTouch(wName, wMenu.pMainPivot));
		}
		// The share button is kept in its own field and also added to the activation list below.
		wMenu.shareCamButton = mTouch("NTF_FACEBOOK_RANT", wMenu.pMainPivot);
		wButtons.Add(wMenu.shareCamButton);
		wMenu.shareFrame = mSpriteRenderer("ShareFrame", wPivot);
		wMenu.sharePicture = mSpriteRenderer("SharePicture", wMenu.shareFrame.transform);
		// It is parented to the share frame but still uses the next grid cell (cell 8), with the
		// frame's world position as origin.
		wButtons.Add(mTouch("NTF_EXECUTE_SHARE", wMenu.shareFrame));
		// Nine buttons: the seven above, the share button and the execute-share button. The
		// free-coins, unlock and gift buttons created next are not in it.
		wMenu.buttonsToActivateArray = wButtons.ToArray();
		wMenu.pFreeCoinsPivot = mObj("FreeCoinsPivot", wPivot);
		wMenu.pVideoRewardTouchComponent = mTouch("NTF_FREE_COINS_BTN", wMenu.pFreeCoinsPivot.transform);
		// With no offsets, the amount text sits at the free-coins button's own origin.
		wMenu.txtVideoRewardAmount = mText("VideoRewardAmount", wMenu.pVideoRewardTouchComponent.transform);
		wMenu.pUnlockRandomPivot = mObj("UnlockRandomPivot", wPivot);
		mButton("NTF_UNLOCK_BTN", wMenu.pUnlockRandomPivot.transform);
		wMenu.pGiftPivot = mObj("GiftPivot", wPivot);
		wMenu.pFreeGiftTouchComponent = mTouch("NTF_GIFT_BTN", wMenu.pGiftPivot.transform);
		return wMenu.gameObject;
	}

	static GameObject mTutorial()
	{
		clSubTutorial wMenu = mSubMenu<clSubTutorial>("SubTutorial");
		// An Animator with no controller assigned.
		wMenu.tutorialAnimator = wMenu.gameObject.AddComponent<Animator>();
		wMenu.pMainPivot = mPivot("MainPivot", wMenu);
		mButton("NTF_GO_GAME_BTN", wMenu.pMainPivot);
		return wMenu.gameObject;
	}

	static GameObject mShop()
	{
		clSubShop wMenu = mSubMenu<clSubShop>("SubShop");
		wMenu.pMainPivot = mPivot("MainPivot", wMenu);
		wMenu.pPivotL = mPivot("PivotL", wMenu);
		wMenu.pPivotR = mPivot("PivotR", wMenu);
		wMenu.swipeControl = mAdd<clSwipeControl>("SwipeControl", wMenu.pMainPivot.transform, 0f, 2.3f);
		// The product card uses no grid cell and has no parent. It is a separate prefab that the
		// shop copies.
		wMenu.productPrefab = mCard("NTF_BLOCK_ITEM_TOUCH");
		wMenu.txtIndex = mText("ShopIndex", wMenu.pMainPivot.transform, 0f, 0.5f);
		// The unlock button takes cell 0 of the shop screen, the share button cell 1, and so on
		// through the restore button in cell 4.
		wMenu.unlockButton = mButton("NTF_BTN_UNLOCK_RANDOM", wMenu.pMainPivot);
		wMenu.unlockButton.AddComponent<clMenuColorFader>();
		wMenu.txtUnlock = mText("UnlockText", wMenu.unlockButton.transform);
		mButton("NTF_SUB_SHOP_SHARE", wMenu.pMainPivot);
		mButton("NTF_BACK_BTN_PRESSED", wMenu.pPivotL);
		// This offset is local to PivotL, so it moves with that pivot.
		wMenu.txtCurrency = mText("ShopCurrency", wMenu.pPivotL.transform, -2.1f, 5.2f);
		wMenu.NoAdsPivot = mObj("NoAdsPivot", wMenu.pPivotR.transform);
		mButton("NTF_BTN_NO_ADS", wMenu.NoAdsPivot.transform);
		wMenu.RestorePivot = mObj("RestorePivot", wMenu.pPivotR.transform);
		mButton("NTF_BTN_RESTORE_IAP", wMenu.RestorePivot.transform);
		return wMenu.gameObject;
	}

	// Shop card prefab: the card itself is the button (it posts product id and block index).
	static GameObject mCard(string aNotification)
	{
		GameObject wCard = new GameObject(aNotification);
		// The whole 2 × 1.2 card is the touch area, and the three sprites below all sit at its
		// centre.
		mBox(wCard, 2f, 1.2f, false);
		wCard.AddComponent<clMenuTouchComponent>().pNotification = aNotification;
		clSWBStoreProduct wProduct = wCard.AddComponent<clSWBStoreProduct>();
		wProduct.pBall = mSpriteRenderer("ProductBall", wCard.transform);
		wProduct.pLockedPivot = mSpriteRenderer("ProductLocked", wCard.transform).gameObject;
		wProduct.pSelectedPivot = mSpriteRenderer("ProductSelected", wCard.transform).gameObject;
		return wCard;
	}

	static GameObject mMissions()
	{
		clSubMissions wMenu = mSubMenu<clSubMissions>("SubMissions");
		wMenu.pMainPivot = mPivot("MainPivot", wMenu);
		wMenu.pPivotL = mPivot("PivotL", wMenu);
		wMenu.pPivotR = mPivot("PivotR", wMenu);
		wMenu.swipeControl = mAdd<clSwipeControl>("SwipeControl", wMenu.pMainPivot.transform, 0f, 2.3f);
		// The mission block is built with no parent and stored only as blockPrefab for the menu to
		// copy.
		GameObject wBlock = new GameObject("MissionBlock");
		clSWBMission wMission = wBlock.AddComponent<clSWBMission>();
		wMission.pText = mText("MissionDesc", wBlock.transform);
		wMission.pDonePivot = mSpriteRenderer("MissionDone", wBlock.transform, 0f, -0.6f).gameObject;
		wMenu.blockPrefab = wBlock;
		wMenu.txtMissionProgress = mText("MissionProgress", wMenu.pMainPivot.transform, 0f, 0.5f);
		wMenu.spritePercentageGauge = mSpriteRenderer("MissionGauge", wMenu.pMainPivot.transform, 0f, -0.4f);
		wMenu.gaugeMissionsProgress = wMenu.spritePercentageGauge.gameObject.AddComponent<clMenuGauge>();
		// Opaque RGBA byte colours for the progress gauge, one per threshold named by the fields.
		wMenu.colorLess0p = new Color32(128, 128, 128, 255);
		wMenu.colorLess50p = new Color32(230, 80, 60, 255);
		wMenu.colorMore50p = new Color32(240, 190, 40, 255);
		wMenu.color100p = new Color32(80, 200, 90, 255);
		mButton("NTF_BACK_BTN_PRESSED", wMenu.pPivotL);
		return wMenu.gameObject;
	}

	// ---- popups -------------------------------------------------------------------------------------------

	// Texts "Title", "Message" (and "ButtonText" on the button, except type 3 which has none).
	static GameObject mPopup(int aType)
	{
		// At z -1 the popup sits nearer a camera at z -10 than the menus at z 0.
		GameObject wPopup = mObj("Popup_" + aType, null, 0f, 0f, -1f);
		// A 20 × 30 solid box is larger than the 11.36-unit-tall view of a camera with
		// orthographic size 5.68, so it covers the whole screen.
		mBox(mObj("PopupPanel", wPopup.transform, 0f, 0f, 0.1f), 20f, 30f, false);	// behind the button, over the menu below
		mSpriteRenderer("PopupBase", wPopup.transform, 0f, 2.2f);
		mText("Title", wPopup.transform, 0f, 3.2f);
		mText("Message", wPopup.transform, 0f, 2.6f);
		// Type 3 gets no OK button, and so no "ButtonText" either.
		if (aType != 3) {
			GameObject wButton = mSpriteRenderer("NTF_POPUP_BTN_OK", wPopup.transform, 0f, cPOPUP_BUTTON_Y).gameObject;
			mBox(wButton, 1.8f, 0.6f, false);
			wButton.AddComponent<clMenuTouchComponent>().pNotification = "NTF_POPUP_BTN_OK";
			mText("ButtonText", wButton.transform);
		}
		// Types 6 and 7 add their own component, with one extra element placed at y 2.
		if (aType == 6) wPopup.AddComponent<clPopupFunnyUnlock>().pBall = mSpriteRenderer("UnlockBall", wPopup.transform, 0f, 2f);
		if (aType == 7) wPopup.AddComponent<clPopupEarnedStars>().pAmount = mText("EarnedAmount", wPopup.transform, 0f, 2f);
		return wPopup;
	}
}
