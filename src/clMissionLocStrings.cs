/*
 * Holds mission display text as public static string arrays, one array per text. Each array has
 * six slots: only slot 0 holds text, and the other five are string.Empty. A lookup with index 1 to
 * 5 gives an empty string, and any index past 5 throws. The arrays are not readonly, so callers
 * can replace them or their entries at runtime.
 */
using UnityEngine;

public class clMissionLocStrings
{
    	//MISSION FEEDBACK
	public static string[] cMSTR_MISSION_COMPLETED  =		{ "Mission Completed!",	string.Empty,	string.Empty,	string.Empty,	string.Empty,	string.Empty };
	
	//MISSION DESCRIPTIONS
	public static string[] cMSTR_UPPERCASE_MISSIONS = 					{ "MISSIONS",                            string.Empty,                             string.Empty,                                     string.Empty,                         string.Empty,                      string.Empty };

	
	//MISSIONS_ACHIVEMENTS
	public static string[] cMSTR_COLLECT_20_CURRENCY =					{ "collect 20 gems",                     string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	/// <summary>
	/// The gem totals run to 15 or 16 characters. If one is passed to clMissionFeedback.SetText, it
	/// is shown unchanged, because only strings longer than 17 characters go through its
	/// clAuxFunctions helper.
	/// </summary>
	public static string[] cMSTR_COLLECT_50_CURRENCY =					{ "collect 50 gems",                            string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	public static string[] cMSTR_COLLECT_200_CURRENCY =					{ "collect 200 gems",                     string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty  };
	public static string[] cMSTR_COLLECT_500_CURRENCY =					{ "collect 500 gems",                            string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	/// <summary>
	/// These per-run texts are 25 or 26 characters long. clMissionFeedback.SetText would pass them
	/// through its helper with a count of 15 rather than show them directly.
	/// </summary>
	public static string[] cMSTR_COLLECT_2_GEMS_1_RUN =					{ "collect 2 gems in one run",                                string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	public static string[] cMSTR_COLLECT_5_GEMS_1_RUN =					{ "collect 5 gems in one run",                                 string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	public static string[] cMSTR_COLLECT_10_GEMS_1_RUN =					{ "collect 10 gems in one run",                                string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	
	/// <summary>
	/// This text uses "a" instead of the field name's number. At 21 characters it is over SetText's
	/// 17-character limit, as are both idol texts below.
	/// </summary>
	public static string[] cMSTR_COLLECT_1_GOLDEN_IDOL=					{ "collect a golden idol",                                string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	public static string[] cMSTR_COLLECT_10_GOLDEN_IDOLS=					{ "collect 10 golden idols",                               string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };
	public static string[] cMSTR_COLLECT_25_GOLDEN_IDOLS=					{ "collect 25 golden idols",                               string.Empty,                              string.Empty,                                      string.Empty,                         string.Empty,                      string.Empty };


	/// <summary>
	/// The plain score texts are 14 or 15 characters, so all fit within SetText's limit.
	/// </summary>
	public static string[] cMSTR_SCORE_5_POINTS =						{ "score 5 points",                     string.Empty,                              string.Empty,                                      string.Empty,                          string.Empty,                       string.Empty };
	public static string[] cMSTR_SCORE_10_POINTS =						{ "score 10 points",                            string.Empty,                              string.Empty,                                      string.Empty,                          string.Empty,                       string.Empty };
	public static string[] cMSTR_SCORE_15_POINTS =						{ "score 15 points",                     string.Empty,                              string.Empty,                                      string.Empty,                          string.Empty,                       string.Empty };
	public static string[] cMSTR_SCORE_20_POINTS =						{ "score 20 points",                            string.Empty,                              string.Empty,                                      string.Empty,                          string.Empty,                       string.Empty };
	/// <summary>
	/// The target score comes first and the repeat count second: "score 8 points 5 times" means
	/// scoring 8 points on five occasions. At 22 and 23 characters, both exceed the 17-character
	/// limit.
	/// </summary>
	public static string[] cMSTR_SCORE_8_POINTS_5_TIMES =				{ "score 8 points 5 times",                            string.Empty,                              string.Empty,                                      string.Empty,                          string.Empty,                       string.Empty };
	public static string[] cMSTR_SCORE_16_POINTS_3_TIMES =				{ "score 16 points 3 times",                            string.Empty,                              string.Empty,                                      string.Empty,                          string.Empty,                       string.Empty };


	/// <summary>
	/// These field names say CHALLENGES but the texts say missions. The three texts are 20 or 21
	/// characters, over SetText's limit.
	/// </summary>
	public static string[] cMSTR_COMPLETE_10_CHALLENGES =				{ "complete 10 missions",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_COMPLETE_25_CHALLENGES =				{ "complete 25 missions",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_COMPLETE_ALL_CHALLENGES =				{ "complete all missions",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };


	/// <summary>
	/// At 19 to 21 characters, all three unlock texts exceed SetText's 17-character limit.
	/// </summary>
	public static string[] cMSTR_UNLOCK_5_CHARS =						{ "unlock 5 characters",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_UNLOCK_20_CHARS =						{ "unlock 20 characters",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_UNLOCK_ALL_CHARS =						{ "unlock all characters",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };


	/// <summary>
	/// The hit texts are worded in different ways and run from 15 to 29 characters. Only "burned 50
	/// times" fits within SetText's limit.
	/// </summary>
	public static string[] cMSTR_HIT_SPIKE_40_TIMES =					{ "land on a spike 40 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_HIT_BOULDER_30_TIMES =					{  "smash into a boulder 30 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_HIT_ARROW_20_TIMES =					{ "hit by an arrow 20 times",                           string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	/// <summary>
	/// At 18 characters this text is one over SetText's limit, so it goes through the helper even
	/// though it is short.
	/// </summary>
	public static string[] cMSTR_HIT_BIRD_15_TIMES =					{ "15 bird collisions",                          string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_HIT_FIRE_50_TIMES =					{ "burned 50 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };


	/// <summary>
	/// The avoid texts run from 19 to 28 characters. The two same-object texts shorten their counts
	/// to "3x" and "5x".
	/// </summary>
	public static string[] cMSTR_AVOID_HAZARD_SPIKE_60_TIMES =			{ "jump over 60 spikes",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_AVOID_HAZARD_FIRE_100_TIMES =			{ "jump over fire 100 times",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_AVOID_HAZARD_ARROW_70_TIMES =			{ "jump over an arrow 70 times",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_AVOID_HAZARD_BOULDER_45_TIMES =		{ "jump over a boulder 45 times",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_JUMP_SAME_BOULDER_3_TIMES =			{ "jump over the same boulder 3x",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_JUMP_SAME_FIRE_5_TIMES =				{ "jump over the same fire 5x",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };


	/// <summary>
	/// These five texts are short titles of 5 to 13 characters rather than task descriptions, and
	/// none restates its field name.
	/// </summary>
	public static string[] cMSTR_PLAY_AS_VAMPIRE =						{ "immortal",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_AS_PIRATE =						{ "arrr!",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_AS_SANTA =						{ "x-mas is here",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_AS_MUMMY =						{ "cursed",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_AS_HAZARDOUS =					{ "hazardous",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };


	/// <summary>
	/// At 30 characters this is the longest text in the table.
	/// </summary>
	public static string[] cMSTR_SHARE_SCORE_WITH_FRIEND =				{ "share your score with a friend",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };

	/// <summary>
	/// The play-count texts are 13 to 16 characters, so all fit within SetText's limit.
	/// </summary>
	public static string[] cMSTR_PLAY_10_TIMES =						{ "play 10 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_50_TIMES =						{ "play 50 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_100_TIMES =						{ "play 100 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_PLAY_400_TIMES =						{ "play 400 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	/// <summary>
	/// The period groups the thousands, exactly as written in the string.
	/// </summary>
	public static string[] cMSTR_PLAY_1000_TIMES =						{ "play 1.000 times",                            string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };

	/// <summary>
	/// "climb 250 ladders" is exactly 17 characters. SetText's greater-than test still shows it
	/// unchanged.
	/// </summary>
	public static string[] cMSTR_CLIMB_250_LADDERS =					{ "climb 250 ladders",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_CLIMB_50_VINES =						{ "climb 50 vines",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_CLIMB_35_ROPES =						{ "climb 35 ropes",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };

	/// <summary>
	/// The gift texts are 15 and 16 characters, within SetText's limit.
	/// </summary>
	public static string[] cMSTR_COLLECT_5_GIFTS =						{ "collect 5 gifts",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	public static string[] cMSTR_COLLECT_20_GIFTS =						{ "collect 20 gifts",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	
	/// <summary>
	/// Unlike the entries above, this text carries no count.
	/// </summary>
	public static string[] cMSTR_MASTER_CLIMBER =						{ "master climber",                    string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };
	
	/// <summary>
	/// All six slots are empty, so every lookup yields string.Empty, and SetText would show a blank
	/// one-line message.
	/// </summary>
	public static string[] cMSTR_XXX =													{ string.Empty, string.Empty,  string.Empty,   string.Empty,   string.Empty,   string.Empty };

}
