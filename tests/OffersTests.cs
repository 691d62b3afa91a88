// Issue 6: the game-over offers (gift, unlock, rewarded video), ads, share, leaderboard, rate and sound, through the host.
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

public class OffersTests
{
	/// <summary>
	/// Evaluated on every read, so after a Play.Boot rebuilds the scene it returns whatever
	/// clGameRefs.pProfileManager holds at that moment.
	/// </summary>
	static clProfileManager Profile => clGameRefs.pProfileManager;

	// From the main menu: start a race and let the ball fall (no hold) to the game-over screen.
	static void Race() { Play.Run("tap NTF_BTN_PLAY", "wait 8"); }

	// From the game-over screen: back to the main menu and another race.
	static void Again(int aTimes = 1)
	{
		// Each round taps the menu button, waits 4 s, taps Play and waits the same 8 s fall as
		// Race, so each round adds exactly one game over. For example, Race followed by Again(2)
		// gives three game overs, and a further Again() gives the fourth.
		for (int i = 0; i < aTimes; i++) Play.Run("tap NTF_GO_MENU_BTN", "wait 4", "tap NTF_BTN_PLAY", "wait 8");
	}

	static T Find<T>() where T : Component
	{
		// Takes the T component of every scene object and returns the last one that is non-null.
		// If several objects carry T, the one latest in SceneObjects order wins. If none does,
		// Last throws InvalidOperationException.
		return EngineHost.SceneObjects.Select(o => o.GetComponent<T>()).Last(c => c != null);
	}

	static string Show() { return Program.Show(); }

	/// <summary>
	/// Sends Console.Out to a StringWriter while aRun executes and returns what was written.
	/// </summary>
	static string Logged(Action aRun)
	{
		TextWriter wOut = Console.Out;
		StringWriter wLog = new StringWriter();
		Console.SetOut(wLog);
		// The finally restores the earlier writer even if aRun throws, so output printed after
		// this call is not captured.
		try { aRun(); } finally { Console.SetOut(wOut); }
		return wLog.ToString();
	}

	[Fact]
	public void Gift_pays_100_on_the_first_game_over_then_its_turn_after_300_s_and_its_OK_reevaluates_the_unlock()
	{
		// A fresh save folder means this is the player's first game over, which offers the
		// 100-token gift.
		string wData = Play.Boot();
		Race();
		Play.Run("tap NTF_GIFT_BTN");
		Assert.Contains("EarnedAmount: 100", Show());
		Assert.Equal(100, Profile.mGetShopTokens());
		Profile.mAddShopTokens(-30);
		Profile.mSaveData();

		Play.Boot(wData);
		Race();
		// After a reboot on the same save the gift timer has not run out yet, so the next game
		// over shows no gift.
		Assert.DoesNotContain("NTF_GIFT_BTN", Show());
		// The 300 s wait at the menu lets the gift timer expire before the next race ends.
		Play.Run("tap NTF_GO_MENU_BTN", "wait 300", "tap NTF_BTN_PLAY", "wait 8");
		string wView = Show();
		Assert.Contains("NTF_GIFT_BTN", wView);
		// With 70 tokens, below 100, the unlock offer stays hidden.
		Assert.DoesNotContain("NTF_UNLOCK_BTN", wView);
		Play.Run("tap NTF_GIFT_BTN");
		wView = Show();
		Assert.Contains("popups: Popup_7", wView);
		Assert.Contains("EarnedAmount: 30", wView);
		// 70 + 30 = 100.
		Assert.Equal(100, Profile.mGetShopTokens());
		Assert.Equal(1, clSubGameOver.currentFreeGiftTurn);
		// The turn has moved to 1 and the next gift is 600 s away. The trailing 1 rounds both
		// values to one decimal place before comparing.
		Assert.Equal(Time.time + 600, clSubGameOver.nextGiftTime, 1);
		Play.Run("tap NTF_POPUP_BTN_OK", "wait 1");
		// Closing the gift popup re-checks the offers, and the new balance of 100 now shows the
		// unlock button.
		Assert.Contains("NTF_UNLOCK_BTN", Show());
		Assert.Empty(EngineHost.Exceptions);
		Play.Boot(wData);
		Assert.Equal(100, Profile.mGetShopTokens());
	}

	[Fact]
	public void Unlock_spends_100_tokens_on_a_random_locked_ball_and_hides_the_data_until_OK()
	{
		// A returning player, so no first-game-over gift competes with the unlock.
		string wData = Play.Returning();
		Profile.mAddShopTokens(100);
		Race();
		Assert.Contains("NTF_UNLOCK_BTN", Show());
		Play.Run("tap NTF_UNLOCK_BTN");
		int wBall = Profile.mGetShopIndex();
		// The unlocked ball is never index 0, which is owned from the start.
		Assert.NotEqual(0, wBall);
		Assert.True(Profile.mGetShopPurchaseState(wBall));
		Assert.Equal(0, Profile.mGetShopTokens());
		string wView = Show();
		Assert.Contains("popups: Popup_6", wView);
		// The leading newline anchors the match to the start of a line, so HUD_ScoreValue does not
		// count. The results stay hidden while the unlock popup is open.
		Assert.DoesNotContain("\nScoreValue", wView);
		Play.Run("tap NTF_POPUP_BTN_OK", "wait 1");
		Assert.Contains("\nScoreValue", Show());
		Assert.Empty(EngineHost.Exceptions);
		Play.Boot(wData);
		Assert.Equal(wBall, Profile.mGetShopIndex());
		Assert.Equal(0, Profile.mGetShopTokens());
	}

	[Fact]
	public void Rewarded_video_on_the_4th_game_over_plays_with_sound_paused_and_pays_50()
	{
		string wData = Play.Returning();
		Race();
		// Three game overs in total, one short of the video turn.
		Again(2);
		Assert.DoesNotContain("NTF_FREE_COINS_BTN", Show());
		Again();
		Assert.Contains("NTF_FREE_COINS_BTN", Show());
		Vector2 wButton;
		// Presses the button, then releases it inside the stepping loop. Music is sampled each
		// frame because it is paused only while the video plays; the |= keeps any frame that found
		// it silent.
		Program.ScreenPointOf("NTF_FREE_COINS_BTN", out wButton);
		EngineHost.SetPointer(true, wButton);
		bool wPaused = false;
		for (int i = 0; i < 10; i++) {
			Program.Steps(1);
			EngineHost.SetPointer(false, wButton);
			wPaused |= !clGameRefs.pSoundManager.mIsMusicPlaying();
		}
		Assert.Contains("show REWARDED_VIDEO", AppodealStandIn.Calls);
		Assert.True(wPaused);
		// Half a second after the video ends, the music is playing again.
		Play.Run("wait 0.5");
		Assert.True(clGameRefs.pSoundManager.mIsMusicPlaying());
		string wView = Show();
		Assert.Contains("popups: Popup_7", wView);
		Assert.Contains("EarnedAmount: 50", wView);
		Assert.DoesNotContain("NTF_FREE_COINS_BTN", wView);
		Assert.Equal(50, Profile.mGetShopTokens());
		Assert.Empty(EngineHost.Exceptions);
		Play.Boot(wData);
		Assert.Equal(50, Profile.mGetShopTokens());
	}

	[Fact]
	public void Rewarded_video_offline_shows_the_error_popup_and_the_offer_stays()
	{
		Play.Returning();
		Race();
		// Brings the count to the fourth game over, so the video offer is on screen.
		Again(3);
		// The connection is dropped only after the offer appears, so the failure comes from the
		// tap itself.
		EngineHost.Online = false;
		Play.Run("tap NTF_FREE_COINS_BTN");
		Assert.Contains("popups: Popup_0", Show());
		Play.Run("tap NTF_POPUP_BTN_OK", "wait 1");
		Assert.Contains("NTF_FREE_COINS_BTN", Show());
		Assert.DoesNotContain("show REWARDED_VIDEO", AppodealStandIn.Calls);
		Assert.Equal(0, Profile.mGetShopTokens());
	}

	[Fact]
	public void Banner_at_the_main_menu_and_interstitial_on_the_5th_game_over_before_the_results()
	{
		Play.Boot();
		Assert.True(AppodealStandIn.BannerVisible);
		Race();
		// Four game overs: no interstitial yet.
		Again(3);
		Assert.DoesNotContain("show INTERSTITIAL", AppodealStandIn.Calls);
		// The fifth race is started without the 8 s wait. Up to 600 single frames are then stepped
		// until the interstitial is requested.
		Play.Run("tap NTF_GO_MENU_BTN", "wait 4", "tap NTF_BTN_PLAY");
		for (int i = 0; i < 600 && !AppodealStandIn.Calls.Contains("show INTERSTITIAL"); i++) Program.Steps(1);
		Assert.Contains("show INTERSTITIAL", AppodealStandIn.Calls);
		// The interstitial comes before the game-over screen (index 2) opens.
		Assert.NotEqual(2, clMenuManager.GetInstance().activeSubMenuIndex);
		Play.Run("wait 1");
		Assert.Equal(2, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Score_share_writes_the_png_and_sends_the_intent_quoting_this_race()
	{
		string wData = Play.Boot();
		// A best of 7 is set, but the shared text quotes 0, the score of this race.
		Profile.mSetScore(7);
		Race();
		Play.Run("tap NTF_FACEBOOK_RANT", "wait 0.2");
		Assert.Contains("NTF_EXECUTE_SHARE", Show());
		Play.Run("tap NTF_EXECUTE_SHARE");
		string wPng = Assert.Single(Directory.GetFiles(wData, "*.png"));
		// These are the first four bytes of the PNG file signature.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(wPng).Take(4));
		Assert.Contains(AndroidStandIn.Calls, c => c.StartsWith("android.content.Intent.putExtra(\"android.intent.extra.TEXT\", \"I just scored 0 in #"));
		Assert.Contains(AndroidStandIn.Calls, c => c.EndsWith(".startActivity(android.content.Intent)"));
		// The share mission slot records one completion.
		Assert.Equal(1, clMissionSystem.missionSlots.Single(m => clMissionDefs.missionDefinitions[m.missionID].missionEvent == MissionConsts.Share).missionDone);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Leaderboard_gets_the_best_score_at_game_over_and_opens_from_both_screens()
	{
		Play.Boot();
		Profile.mSetScore(12);
		Race();
		// The ball falls without scoring, yet the submitted value is 12, the stored best.
		Assert.Equal(new System.Collections.Generic.KeyValuePair<string, long>("SCORE", 12), SocialStandIn.Scores.Last());
		Play.Run("tap NTF_GAME_CENTER", "tap NTF_GO_MENU_BTN", "wait 4", "tap NTF_BTN_GAME_CENTER");
		// One tap on the game-over screen and one on the main menu, so two requests.
		Assert.Equal(2, SocialStandIn.Calls.Count(c => c == "show leaderboard"));
	}

	[Fact]
	public void Rate_opens_the_store_from_both_screens()
	{
		Play.Boot();
		string wLog = Logged(() => {
			Play.Run("tap NTF_BTN_RATE_APP");
			Race();
			Play.Run("tap NTF_BTN_RATE_APP");
		});
		// The main menu and the game-over screen each print one OpenURL line to the store.
		Assert.Equal(2, wLog.Split('\n').Count(l => l.Trim().StartsWith("OpenURL: market://details?id=")));
	}

	[Fact]
	public void Sound_button_mutes_sound_and_music_and_a_second_press_plays_them_again()
	{
		Play.Boot();
		// Taken while the main menu is up, so the same clSubMain holds the button sprite through
		// both taps.
		clSubMain wMain = Find<clSubMain>();
		Assert.Contains("music: " + clGameDefs.cMUSIC_NAME_DEFAULT + "\n", Show());
		Play.Run("tap NTF_BTN_SOUND");
		Assert.False(clGameRefs.pSoundManager.mGetSoundCapabilities());
		Assert.False(clGameRefs.pSoundManager.mGetMusicCapabilities());
		Assert.Contains("music: none\n", Show());
		// Sprite 1 is the muted icon; sprite 0 is the sounding one.
		Assert.Same(wMain.soundFxSprites[1], wMain.soundButtonSprite.sprite);
		Play.Run("tap NTF_BTN_SOUND");
		Assert.True(clGameRefs.pSoundManager.mGetSoundCapabilities());
		Assert.True(clGameRefs.pSoundManager.mGetMusicCapabilities());
		Assert.Contains("music: " + clGameDefs.cMUSIC_NAME_DEFAULT + "\n", Show());
		Assert.Same(wMain.soundFxSprites[0], wMain.soundButtonSprite.sprite);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		// Starting a race switches the music from the menu track to the game track.
		Assert.Contains("music: " + clGameDefs.cMUSIC_NAME_GAME + "\n", Show());
	}

	// Each screen offers one thing: unlock over gift over video (video on the 4th, 8th, 12th game over).
	[Fact]
	public void Offer_priority_is_unlock_then_gift_then_video()
	{
		Play.Returning();
		Race();
		Again(2);
		Profile.mAddShopTokens(100);
		// Makes the gift due, so on the fourth game over all three offers qualify at once.
		clSubGameOver.nextGiftTime = 0;
		Again();
		string wView = Show();
		Assert.Contains("NTF_UNLOCK_BTN", wView);
		Assert.DoesNotContain("NTF_GIFT_BTN", wView);
		Assert.DoesNotContain("NTF_FREE_COINS_BTN", wView);
		Play.Run("tap NTF_UNLOCK_BTN", "tap NTF_POPUP_BTN_OK", "wait 1");
		// After the unlock the gift is made due again, so at the eighth game over it competes with
		// the video.
		clSubGameOver.nextGiftTime = 0;
		Again(4);
		wView = Show();
		Assert.Contains("NTF_GIFT_BTN", wView);
		Assert.DoesNotContain("NTF_FREE_COINS_BTN", wView);
		Play.Run("tap NTF_GIFT_BTN", "tap NTF_POPUP_BTN_OK", "wait 1");
		// The twelfth game over: the gift was just taken and is not due, so the video shows.
		Again(4);
		wView = Show();
		Assert.Contains("NTF_FREE_COINS_BTN", wView);
		Assert.DoesNotContain("NTF_GIFT_BTN", wView);
		Assert.DoesNotContain("NTF_UNLOCK_BTN", wView);
	}

	[Fact]
	public void Gift_after_the_last_turn_pays_its_amount_and_wraps_to_turn_0()
	{
		Play.Returning();
		Race();
		// Turn 5 with an expired timer makes the next game over offer this turn's gift.
		clSubGameOver.currentFreeGiftTurn = 5;
		clSubGameOver.nextGiftTime = 0;
		Again();
		Play.Run("tap NTF_GIFT_BTN");
		// A returning player starts at 0, so the 10 banked tokens are this turn's amount.
		Assert.Equal(10, Profile.mGetShopTokens());
		Assert.Equal(0, clSubGameOver.currentFreeGiftTurn);
		Assert.Equal(Time.time + 300, clSubGameOver.nextGiftTime, 1);
	}

	// Every 4th call requests a video, every 5th an interstitial; a finished video restarts the interstitial count.
	[Fact]
	public void Avaliate_counts_videos_by_4_and_interstitials_by_5()
	{
		Play.Boot();
		clAdManager wAds = clGameRefs.pAdManager;
		for (int i = 1; i <= 20; i++) {
			wAds.mAvaliate();
			// Over the first 20 calls a video is requested at 4, 8, 12, 16 and 20. An interstitial
			// is requested at 5, 10, 15 and 20, so call 20 requests both.
			Assert.Equal(i % 4 == 0, wAds.pRequest.pVideoReward);
			Assert.Equal(i % 5 == 0, wAds.pRequest.pInterstitial);
		}
		for (int i = 0; i < 3; i++) wAds.mAvaliate();
		// These are calls 21 to 23. Without the reset from the finished video, call 25 (the second
		// call in the next loop) would request an interstitial. With it, only the fifth call does.
		wAds.onRewardedVideoFinished(1, "reward");
		for (int i = 1; i <= 5; i++) {
			wAds.mAvaliate();
			Assert.Equal(i == 5, wAds.pRequest.pInterstitial);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void No_banner_nor_interstitial_when_offline_or_no_ads_is_owned(bool aNoAds)
	{
		// The theory flag is also passed as the connection. With false the game boots offline.
		// With true it boots online and then owns no-ads.
		string wData = Play.Boot(null, aNoAds);
		if (aNoAds) {
			Profile.mSetNoAds();
			Profile.mSaveData();
			// The no-ads state is saved and read back by a fresh boot.
			Play.Boot(wData);
		}
		Race();
		// Five game overs, the count at which an interstitial would otherwise show. The game-over
		// screen (index 2) still opens.
		Again(4);
		Assert.False(AppodealStandIn.BannerVisible);
		Assert.DoesNotContain(AppodealStandIn.Calls, c => c.StartsWith("show BANNER") || c == "show INTERSTITIAL");
		Assert.Equal(2, clMenuManager.GetInstance().activeSubMenuIndex);
	}
}
