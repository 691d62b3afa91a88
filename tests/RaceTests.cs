/*
 * Each test boots the game, drives a race from the main menu's Play through to the game-over
 * screen with host commands, and checks movement, scoring, HUD values, the results count-up,
 * popups and teardown. Shown and Tappable parse the text that show prints. StartRace boots and
 * gives the race 3 s to build. PlaceOnPlayer drops a pooled element at the ball so that it is
 * touched on the next frames. DieOnHazard uses it to end a race, and Score fires the points event
 * directly instead of passing markers. Persistence is checked by booting again on the save folder
 * a test started with. The control test builds a clControlBox by hand after an EngineHost.Reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A race from the main menu's Play to the game-over screen and on (issue 3), driven by the host's commands.
public class RaceTests
{
	// The value "name: value" that `show` prints for a text, or null.
	static string Shown(string aName)
	{
		// Returns the text after the first line that begins with the name and ": ". For example,
		// "HUD_ScoreValue: 0" gives "0". The match is anchored at the line start, so "ScoreValue"
		// does not match "HUD_ScoreValue".
		foreach (string wLine in Program.Show().Split('\n')) {
			if (wLine.StartsWith(aName + ": ")) return wLine.Substring(aName.Length + 2);
		}
		// Null means nothing by that name is shown, for example results hidden under a popup.
		return null;
	}

	static bool Tappable(string aName)
	{
		// First throws if show prints no "buttons:" line.
		string wButtons = Program.Show().Split('\n').First(l => l.StartsWith("buttons:"));
		// Names are space-separated, so only an exact name counts.
		return wButtons.Split(' ').Contains(aName);
	}

	static string StartRace(string aData = null)
	{
		// A null aData gives a fresh save folder. The folder is returned so a test can boot again
		// on it.
		string wData = Play.Boot(aData);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		return wData;
	}

	// Places a pooled copy of an element on the player, as the scene manager places a pattern's entries.
	static GameObject PlaceOnPlayer(int aType, int aID)
	{
		// The copy is returned so a test can inspect its colliders afterwards.
		GameObject wCopy = clGameRefs.pAssetManager.mCreateAsset(aType, aID);
		clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID, clGameRefs.pPlayer.pObject.transform.position, clMonoBase.enColors.A);
		return wCopy;
	}

	static void DieOnHazard()
	{
		PlaceOnPlayer(clGameDefs.cGAME_ELEMENT_HAZARD, 0);
		// 0.1 s of frames lets the overlap with the player register.
		Play.Run("wait 0.1");
	}

	static void Score(int aPoints)
	{
		// One event per point, without moving the ball.
		for (int i = 0; i < aPoints; i++) clGameRefs.pGameManager.mEventPlayerPoints();
	}

	[Fact]
	public void Play_builds_the_race_and_hands_the_player_control()
	{
		Play.Boot();
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		// -1: no sub-menu is active while racing.
		Assert.Equal(-1, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.True(clGameData.pGame.pRunning);
		Assert.NotNull(clGameRefs.pSceneManager);
		Assert.NotNull(clGameRefs.pTutorial);
		Assert.True(clGameRefs.pPathManager.pRenderer.enabled);
		Assert.Equal("0", Shown("HUD_ScoreValue"));
		// A point marker with an enabled collider stands at y 5.
		Assert.Contains(clGameRefs.pPointsManager.pPoints, p => p.pCollider.enabled && Mathf.Abs(p.pTransform.position.y - 5f) < 0.01f);
		Assert.Contains(EngineHost.SceneObjects, o => o.activeInHierarchy && o.GetComponent<clMonoBase>() != null && o.transform.position.y > 5f);
		float wCameraY = clGameRefs.pMainCamera.pTransform.position.y;
		Play.Run("wait 1");
		Assert.True(clGameRefs.pMainCamera.pTransform.position.y > wCameraY);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Holding_moves_the_ball_forward_along_the_path_and_releasing_slides_back()
	{
		StartRace();
		Transform wPlayer = clGameRefs.pPlayer.pObject.transform;
		float wStart = wPlayer.position.y;
		Play.Run("hold", "wait 1");
		float wHeld = wPlayer.position.y;
		// One second held moves the ball 3 to 5.1 units up. One second released slides it back 1
		// to 2.1 units.
		Assert.InRange(wHeld - wStart, 3f, 5.1f);
		Play.Run("release", "wait 1");
		Assert.InRange(wHeld - wPlayer.position.y, 1f, 2.1f);
	}

	[Fact]
	public void Passing_a_point_marker_scores_and_the_HUD_shows_it()
	{
		StartRace();
		Play.Run("hold", "wait 2");
		Assert.True(clGameData.pGame.pRunning);
		Assert.True(clGameData.pProperties.pScore >= 1);
		Assert.Equal(clGameData.pProperties.pScore.ToString(), Shown("HUD_ScoreValue"));
	}

	[Fact]
	public void Touching_an_item_adds_a_token_to_the_banked_ones_on_the_HUD()
	{
		Play.Boot();
		clGameRefs.pProfileManager.mAddShopTokens(5);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		GameObject wItem = PlaceOnPlayer(clGameDefs.cGAME_ELEMENT_ITEM, 0);
		Play.Run("wait 0.1");
		Assert.Equal(1, clGameData.pProperties.pTokens);
		// The HUD adds the race's single token to the 5 banked: 5 + 1 = 6.
		Assert.Equal("6", Shown("HUD_TokensValue"));
		// After the touch the item has no active collider left.
		Assert.False(wItem.GetComponentsInChildren<Collider2D>(true).Any(c => c.gameObject.activeInHierarchy));
	}

	[Fact]
	public void Touching_a_hazard_ends_the_race_and_saves_the_score()
	{
		string wData = StartRace();
		Score(3);
		DieOnHazard();
		Assert.False(clGameRefs.pPlayer.pObject.activeSelf);
		Assert.False(clGameData.pGame.pRunning);
		Assert.Contains(EngineHost.SceneObjects, o => o.name == "PlayerExplode" && o.activeInHierarchy);
		// The score of 3 is submitted at the moment of death.
		Assert.Equal(3, SocialStandIn.Scores.Last().Value);
		Play.Run("wait 0.5");
		// Half a second later the HUD score has moved to y 5.8, compared to three decimals.
		Assert.Equal(5.8f, clGameRefs.pHUD.pScript.pScore.pTransform.position.y, 3);
		Play.Boot(wData);
		// The best was saved and survives a new boot.
		Assert.Equal(3, clGameRefs.pProfileManager.mGetScoreBest());
	}

	[Fact]
	public void Falling_below_the_view_ends_the_race()
	{
		StartRace();
		Play.Run("wait 10");
		Assert.False(clGameRefs.pPlayer.pObject.activeSelf);
		// The ball ends at or below the camera centre minus the view height / 2.2, with 0.1 of
		// slack.
		Assert.True(clGameRefs.pPlayer.pObject.transform.position.y <= clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.2f + 0.1f);
		Assert.Equal(0, SocialStandIn.Scores.Last().Value);
		Assert.Equal(2, clMenuManager.GetInstance().activeSubMenuIndex);
	}

	[Fact]
	public void The_game_over_screen_counts_up_score_best_and_tokens_and_the_best_is_kept()
	{
		string wData = Play.Boot();
		clGameRefs.pProfileManager.mAddShopTokens(4);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		Score(3);
		PlaceOnPlayer(clGameDefs.cGAME_ELEMENT_ITEM, 0);
		Play.Run("wait 0.1");
		DieOnHazard();
		Play.Run("wait 3");
		Assert.Equal(2, clMenuManager.GetInstance().activeSubMenuIndex);
		// Three points and one item: score 3, best 3, tokens 4 + 1 = 5.
		Assert.Equal(new[] { "3", "3", "5" }, new[] { Shown("ScoreValue"), Shown("BestValue"), Shown("TokensValue") });
		Assert.True(Tappable("NTF_TRY_AGAIN_BTN"));

		StartRace(wData);
		Score(1);
		DieOnHazard();
		Play.Run("wait 3");
		// A lower score of 1 leaves the best at 3, and no item keeps the tokens at 5.
		Assert.Equal(new[] { "1", "3", "5" }, new[] { Shown("ScoreValue"), Shown("BestValue"), Shown("TokensValue") });
	}

	[Theory]
	[InlineData(5, 7, true, "5", "7")]
	[InlineData(5, 3, false, "5", "5")]
	public void The_best_counts_up_from_the_previous_best_only_on_a_new_best(int aBest, int aScore, bool aNewBest, string aFirstShown, string aShown)
	{
		Play.Boot();
		clGameRefs.pProfileManager.mSetScore(aBest);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		Score(aScore);
		DieOnHazard();
		while (clMenuManager.GetInstance().activeSubMenuIndex != 2) Program.Steps(1);
		Program.Steps(1);
		// Best 5 with score 7 starts at 5 and counts to 7. Best 5 with score 3 starts and stays at
		// 5.
		Assert.Equal(aFirstShown, Shown("BestValue"));
		Play.Run("wait 3");
		int wPrevious, wCurrent, wBest;
		bool wNewBest;
		clGameRefs.pProfileManager.mGetScore(out wPrevious, out wCurrent, out wBest, out wNewBest);
		Assert.Equal(aNewBest, wNewBest);
		Assert.Equal(aShown, Shown("BestValue"));
	}

	[Fact]
	public void The_game_over_buttons_wait_until_no_finger_is_down()
	{
		StartRace();
		Play.Run("hold");
		DieOnHazard();
		Play.Run("wait 3");
		// A finger held through the death keeps the buttons untappable until it lifts.
		Assert.False(Tappable("NTF_TRY_AGAIN_BTN"));
		Play.Run("release", "wait 0.1");
		Assert.True(Tappable("NTF_TRY_AGAIN_BTN"));
	}

	[Fact]
	public void Try_again_starts_a_clean_new_race_with_the_pooled_copies()
	{
		StartRace();
		Score(2);
		GameObject wPlayer = clGameRefs.pPlayer.pObject;
		DieOnHazard();
		Play.Run("wait 3");
		GameObject[] wCopies = EngineHost.SceneObjects.Where(o => o.GetComponent<clMonoBase>() != null).ToArray();
		Play.Run("tap NTF_TRY_AGAIN_BTN", "wait 3");
		Assert.Equal(-1, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.True(clGameData.pGame.pRunning);
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// see. The old player object has been destroyed.
		Assert.True(wPlayer == null);
		Assert.True(clGameRefs.pPlayer.pObject.activeSelf);
		Assert.Equal(0, clGameData.pProperties.pScore);
		Assert.Equal("0", Shown("HUD_ScoreValue"));
		Assert.Contains(clGameRefs.pPointsManager.pPoints, p => p.pCollider.enabled && Mathf.Abs(p.pTransform.position.y - 5f) < 0.01f);
		// The pooled copies are still alive after the restart.
		Assert.All(wCopies, c => Assert.True(c != null));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData("NTF_GO_MENU_BTN", 0, "NTF_BTN_PLAY")]
	[InlineData("NTF_GO_SHOP_BTN", 5, "NTF_BACK_BTN_PRESSED")]
	public void Leaving_game_over_tears_the_race_down_and_opens_the_target(string aButton, int aMenu, string aTargetButton)
	{
		StartRace();
		Score(2);
		DieOnHazard();
		Play.Run("wait 3", "tap " + aButton, "wait 3");
		// Menu 0 is the main menu and 5 is the shop. Its named button must be tappable there.
		Assert.Equal(aMenu, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.True(Tappable(aTargetButton));
		Assert.Null(clGameRefs.pPlayer);
		Assert.Null(clGameRefs.pHUD);
		Assert.Equal(0, clGameData.pProperties.pScore);
		Assert.False(clGameRefs.pPathManager.pRenderer.enabled);
		// Every point marker's collider is turned off.
		Assert.All(clGameRefs.pPointsManager.pPoints, p => Assert.False(p.pCollider.enabled));
		Assert.DoesNotContain(EngineHost.SceneObjects, o => o.activeInHierarchy && o.GetComponent<clMonoBase>() != null);
	}

	[Fact]
	public void The_stats_button_shows_the_scores_in_a_popup_that_its_button_closes()
	{
		StartRace();
		Score(2);
		DieOnHazard();
		Play.Run("wait 3", "tap NTF_BTN_STATS", "wait 0.5");
		Assert.StartsWith("menu: 2  popups: Popup_13", Program.Show());
		Assert.Equal("score 2\\nbest 2", Shown("Message"));
		// The popup covers the game-over screen, so this tap changes nothing.
		Play.Run("tap NTF_TRY_AGAIN_BTN", "wait 0.5");	// the popup covers the screen below it
		Assert.StartsWith("menu: 2  popups: Popup_13", Program.Show());
		Play.Run("tap NTF_POPUP_BTN_OK", "wait 0.5");
		Assert.StartsWith("menu: 2  popups: none", Program.Show());
	}

	[Fact]
	public void The_unlock_popups_button_posts_its_notification()
	{
		Play.Returning();
		clGameRefs.pProfileManager.mAddShopTokens(100);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		DieOnHazard();
		Play.Run("wait 3", "tap NTF_UNLOCK_BTN", "wait 0.5");
		Assert.StartsWith("menu: 2  popups: Popup_6", Program.Show());
		Assert.Null(Shown("ScoreValue"));
		Assert.Equal(0, clGameRefs.pProfileManager.mGetShopTokens());
		// The ball the popup announces is the one now owned.
		Assert.True(clGameRefs.pProfileManager.mGetShopPurchaseState(clPopupFunnyUnlock.BallToBeUnlockedIndex));
		Play.Run("tap NTF_UNLOCK_BTN", "wait 0.5");	// moved off the screen under the popup
		Assert.Equal(0, clGameRefs.pProfileManager.mGetShopTokens());
		Play.Run("tap NTF_POPUP_BTN_OK", "wait 0.5");
		Assert.StartsWith("menu: 2  popups: none", Program.Show());
		Assert.NotNull(Shown("ScoreValue"));
	}

	[Theory]
	[InlineData(false, 2)]
	[InlineData(true, 1)]
	public void A_popup_with_clear_stack_closes_the_open_ones_first(bool aClearStack, int aOpen)
	{
		Play.Boot();
		clPopupManager wPopups = clMenuManager.GetInstance().pPopupManager;
		// The returned id is what RequestDismissPopUp takes later.
		int wWait = wPopups.RequestPopupNoButtons(3, "please wait", "", "", false, 1f);
		wPopups.RequestPopupOK(0, "title", "message", "ok", "", aClearStack);
		Play.Run("wait 0.1");
		// Without clear-stack both popups are open. With it, the waiting popup is closed first and
		// only the OK popup remains.
		Assert.Equal(aOpen, wPopups.transform.childCount);
		Assert.Contains("Message: message\n", Program.Show());
		wPopups.RequestDismissPopUp(wWait);
		Play.Run("wait 0.1");
		// Dismissing the waiting popup leaves one popup in either case.
		Assert.Equal(1, wPopups.transform.childCount);
	}

	[Theory]
	[InlineData(DeviceType.Handheld)]
	[InlineData(DeviceType.Desktop)]
	public void The_control_is_pressed_only_while_enabled_and_held(DeviceType aDevice)
	{
		// No boot: only the host's input state is reset.
		EngineHost.Reset();
		EngineHost.DeviceType = aDevice;
		clControlBox wControl = new clControlBox();
		EngineHost.SetPointer(true, Vector2.zero);
		EngineHost.Step();
		Assert.False(wControl.mIsControlPress(clControlBox.enControlButton.Left));
		wControl.mEnabled(true);
		// Enabling takes effect at once, with the pointer already down and no extra step.
		Assert.True(wControl.mIsControlPress(clControlBox.enControlButton.Left));
		EngineHost.SetPointer(false, Vector2.zero);
		EngineHost.Step();
		EngineHost.Step();
		// Two steps after the pointer lifts, the control no longer reads as pressed.
		Assert.False(wControl.mIsControlPress(clControlBox.enControlButton.Left));
	}
}
