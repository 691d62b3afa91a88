/*
 * Drives mission events through real menu taps and direct NotifyMissionEvent calls, then reads
 * progress from clMissionSystem's slots and from a reboot on the same data folder. A mission is
 * found by matching its first description line, and a shown banner by rebuilding the text the
 * feedback prints. Progress is applied on the frame after an event, so each check runs at least
 * one short wait first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>
	/// Matches only the first description line and gives -1 when no definition has it.
	/// </summary>
	static int mMission(string[] aDesc) { return Array.FindIndex(clMissionDefs.missionDefinitions, d => d.missionDesc[0] == aDesc[0]); }

	// The banner line as `show` prints it (clMissionFeedback wraps long texts).
	static string mBanner(string[] aDesc)
	{
		// A 20-character text is wrapped at 15 characters, and a 17-character one is left whole;
		// the newlines are then escaped so the result matches one line of Program.Show.
		string wText = aDesc[0].Length > 17 ? clAuxFunctions.mBoxStringAtCharCountNoReturnAtTheEnd(15, aDesc[0]) : aDesc[0];
		return "MissionText: " + wText.Replace("\n", "\\n");
	}

	static int mExecuted(int aMission) { return clMissionSystem.missionSlots[aMission].executedAmount; }

	[Fact]
	public void Sharing_completes_its_mission_with_a_banner_and_a_reload_keeps_it()
	{
		string wData = Play.Boot();
		// Twenty seconds with no press ends the race (the ball falls within four), which brings up
		// the game-over share button.
		Play.Run("tap NTF_BTN_PLAY", "wait 20", "tap NTF_EXECUTE_SHARE", "wait 0.3");
		Assert.Contains(mBanner(clMissionLocStrings.cMSTR_SHARE_SCORE_WITH_FRIEND), Program.Show());

		Play.Boot(wData);
		Assert.Equal(1, clMissionSystem.pProfilesMissionData.pStatus[mMission(clMissionLocStrings.cMSTR_SHARE_SCORE_WITH_FRIEND)].pCompleted);
		Assert.Equal(1, clMissionSystem.GetMissionsAcomplishedCount());
		// The mission is already completed after the reload, so a second share must not show its
		// banner again.
		Play.Run("tap NTF_BTN_PLAY", "wait 20", "tap NTF_EXECUTE_SHARE", "wait 0.3");
		Assert.DoesNotContain("MissionText", Program.Show());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void The_shop_unlocks_and_the_game_over_gift_reach_their_missions()
	{
		string wData = Play.Boot();
		clGameRefs.pProfileManager.mAddShopTokens(500);
		clGameRefs.pProfileManager.mSaveData();
		Play.Run("tap NTF_BTN_SHOP", "wait 2");
		string wShow = "";
		for (int i = 0; i < 5; i++) {
			Play.Run("tap NTF_BTN_UNLOCK_RANDOM", "wait 0.3");
			// Each unlock's screen is collected before its popup is closed, so the banner is found
			// whichever unlock shows it.
			wShow += Program.Show();
			Play.Run("tap NTF_POPUP_BTN_OK", "wait 2");
		}
		Assert.Contains(mBanner(clMissionLocStrings.cMSTR_UNLOCK_5_CHARS), wShow);

		Play.Run("tap NTF_BACK_BTN_PRESSED", "wait 2", "tap NTF_BTN_PLAY", "wait 20", "wait 300", "tap NTF_TRY_AGAIN_BTN", "wait 30", "tap NTF_GIFT_BTN", "wait 0.5");
		Play.Boot(wData);
		Assert.Equal(1, clMissionSystem.pProfilesMissionData.pStatus[mMission(clMissionLocStrings.cMSTR_UNLOCK_5_CHARS)].pCompleted);
		// An executed amount of 1 after the reboot shows that the gift counted and that over-time
		// progress was saved.
		Assert.Equal(1, mExecuted(mMission(clMissionLocStrings.cMSTR_COLLECT_5_GIFTS)));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void The_missions_screen_lists_the_missions_with_the_completed_share()
	{
		Play.Boot();
		// The event is sent directly, and the short wait gives it the frame it needs before the
		// missions screen is opened.
		clMissionSystem.NotifyMissionEvent(MissionConsts.Share, 1);
		Play.Run("wait 0.1");
		Play.Run("tap NTF_BTN_MISSIONS", "wait 1");

		string wShow = Program.Show();
		Assert.StartsWith("menu: 1", wShow);
		foreach (clMissionDefs.stMissionDef wDef in clMissionDefs.missionDefinitions) Assert.Contains("MissionDesc: " + wDef.missionDesc[0], wShow);
		Assert.Contains("MissionProgress: 1/" + clMissionDefs.MISSION_COUNT + " MISSIONS", wShow);
		clSubMissions wScreen = EngineHost.SceneObjects.Select(o => o.GetComponent<clSubMissions>()).First(c => c != null);
		// The gauge's x scale is the completed fraction; with one mission done it is
		// 1/MISSION_COUNT, compared to 4 decimal places.
		Assert.Equal(1f / clMissionDefs.MISSION_COUNT, wScreen.gaugeMissionsProgress.transform.localScale.x, 4);
		clSWBMission[] wDone = wScreen.swipeControl.blocks.Cast<clSWBMission>().Where(b => b.pDonePivot.activeSelf).ToArray();
		Assert.Equal(new[] { mMission(clMissionLocStrings.cMSTR_SHARE_SCORE_WITH_FRIEND) }, wDone.Select(b => b.missionID));

		Play.Run("tap NTF_BACK_BTN_PRESSED", "wait 1");
		Assert.Equal(0, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Over_time_progress_carries_across_races_and_reloads_while_per_race_progress_restarts()
	{
		string wData = Play.Boot();
		int wOverTime = mMission(clMissionLocStrings.cMSTR_COLLECT_20_CURRENCY);
		int wPerRace = mMission(clMissionLocStrings.cMSTR_COLLECT_5_GEMS_1_RUN);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		clMissionSystem.NotifyMissionEvent(0, 3);
		clMissionSystem.NotifyMissionEvent(14, 1);	// an event that no mission listens for
		Play.Run("wait 20");
		// Both missions listen for event 0, so each shows 3; the unheard event 14 changes neither.
		Assert.Equal(new[] { 3, 3 }, new[] { mExecuted(wOverTime), mExecuted(wPerRace) });

		Play.Run("tap NTF_TRY_AGAIN_BTN", "wait 3");
		// Try again starts a new race, which clears only the per-race count.
		Assert.Equal(new[] { 3, 0 }, new[] { mExecuted(wOverTime), mExecuted(wPerRace) });

		Play.Boot(wData);
		Assert.Equal(new[] { 3, 0 }, new[] { mExecuted(wOverTime), mExecuted(wPerRace) });
	}

	[Fact]
	public void Completed_missions_count_toward_the_completed_missions_event_next_frame()
	{
		string wData = Play.Boot();
		int wComplete10 = mMission(clMissionLocStrings.cMSTR_COMPLETE_10_CHALLENGES);
		clMissionSystem.NotifyMissionEvent(0, 500);	// the 7 gem missions
		// Completions are not counted within the same call.
		Assert.Equal(0, mExecuted(wComplete10));
		Play.Run("wait 0.1");
		Assert.Equal(7, mExecuted(wComplete10));

		clMissionSystem.NotifyMissionEvent(1, 25);	// the 3 golden idol missions: 10 done, so "complete 10" is done too
		Play.Run("wait 0.1");
		Assert.Equal(1, clMissionSystem.missionSlots[wComplete10].missionDone);
		// 7 gem + 3 idol missions make 10, which completes "complete 10" itself, so the 25-mission
		// counter reads 11.
		Assert.Equal(11, mExecuted(mMission(clMissionLocStrings.cMSTR_COMPLETE_25_CHALLENGES)));

		Play.Boot(wData);
		Assert.Equal(11, clMissionSystem.GetMissionsAcomplishedCount());
	}
}
