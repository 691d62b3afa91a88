/*
 * Defines the fifty missions as rows of description, event id, two flags and an evaluation
 * delegate, plus the records kept per slot and per profile. Each delegate comes from a factory
 * such as mCountUp or mCountKind, which captures its target. When called for a slot, the delegate
 * reads that slot's executedAmount in clMissionSystem.missionSlots, works out the new progress and
 * stores it through mSetProgress, which caps it at the target and returns achieved or executed.
 * The kind, threshold and same-object factories return not-defined when an event does not count,
 * leaving the slot untouched.
 */
using UnityEngine;

/// <summary>
/// The mission table and the records clMissionSystem keeps per slot and saves per profile. Mission
/// id = index in missionDefinitions = slot; missions of one event sit next to each other, because
/// the system scans each event's missions as one range.
/// </summary>
public class clMissionDefs
{
	#region STRUCTS
	/// <summary>
	/// Of these fields, the callbacks here touch only executedAmount and bufferValue:
	/// executedAmount holds progress, never above the target, and bufferValue holds mCountSame's
	/// last object hash.
	/// </summary>
	public struct stMissionData {
		public int missionID;
		public int missionClass;
		public int slotActive;
		public int missionDone;
		public int executedAmount;
		public int displayInGameAchievement;
		public int displayEndGameAchievement;
		public int bufferValue;
	};

	public struct stMissionStatus {
		public int pExecutedAmount;
		public int pCompleted;
	};

	public struct stMissionProfileData {
		public int pVersion;
		public stMissionStatus[] pStatus;
	};

	/// <summary>
	/// Called with the event's arguments for each active mission of that event; returns
	/// cRET_EXECUTED, cRET_ACHIEVED or cRET_NOT_DEFINED (the event did not count for it).
	/// </summary>
	public delegate int delEvaluateConditions( int eventName, int paramCount, Object paramData, int slot );

	/// <summary>
	/// In the table, overTime is false only for the one-run gem rows, the score-reached rows, the
	/// same-object jump rows and the play-as rows. requireImediateEvaluation is true only for the
	/// completed-missions, new-ball, share and gift rows.
	/// </summary>
	public struct stMissionDef {
		public string[] missionDesc;
		public int missionEvent;
		public bool overTime;
		public bool requireImediateEvaluation;
		public delEvaluateConditions evaluateConditionsCallBack;
		public stMissionDef( string[] aDesc, int aEvent, bool aOverTime, bool aImediate, delEvaluateConditions aCallBack ) {
			this.missionDesc = aDesc;
			this.missionEvent = aEvent;
			this.overTime = aOverTime;
			this.requireImediateEvaluation = aImediate;
			this.evaluateConditionsCallBack = aCallBack;
		}
	};
	#endregion STRUCTS

	#region CONSTANTS
	/// <summary>
	/// Must equal the table's row count (50). The complete-all row's target, MISSION_COUNT - 1,
	/// counts every mission but itself.
	/// </summary>
	public const int MISSION_COUNT = 50;

	// Return codes, as in clMissionSystem
	const int cRET_NOT_DEFINED = -1;
	const int cRET_EXECUTED = 0;
	const int cRET_ACHIEVED = 1;

	// Event ids (below clMissionSystem's event count of 15); paramCount of each event:
	const int cEVENT_CURRENCY = 0;				// gems collected
	const int cEVENT_IDOL = 1;					// golden idols collected
	const int cEVENT_SCORE = 2;					// the score of the run, once at its end
	const int cEVENT_COMPLETED_MISSIONS = 3;	// missions completed (raised by clMissionSystem)
	const int cEVENT_HAZARD_HIT = 4;			// the cHAZARD_ kind hit
	const int cEVENT_HAZARD_AVOID = 5;			// the cHAZARD_ kind jumped over; paramData the hazard
	const int cEVENT_PLAY_AS = 6;				// the ball index a run starts with
	/// <summary>
	/// These take their ids from MissionConsts, so the code that raises the events and this table
	/// use the same numbers.
	/// </summary>
	const int cEVENT_SHARE = MissionConsts.Share;			// shares (7)
	const int cEVENT_PLAY = 8;					// runs played
	const int cEVENT_CLIMB = 9;					// the cCLIMB_ kind climbed
	const int cEVENT_FREE_GIFT = MissionConsts.FreeGift;	// gifts collected (10)
	const int cEVENT_NEW_BALL = MissionConsts.AcquireNewBall;	// balls unlocked (11, as the shop raises it)

	/// <summary>
	/// Lies outside every kind number; only mCountKind treats it as a wildcard, so the
	/// master-climber row counts every climb of any kind.
	/// </summary>
	const int cANY_KIND = -1;
	const int cHAZARD_SPIKE = 0;
	const int cHAZARD_BOULDER = 1;
	const int cHAZARD_ARROW = 2;
	const int cHAZARD_BIRD = 3;
	const int cHAZARD_FIRE = 4;
	const int cCLIMB_LADDER = 0;
	const int cCLIMB_VINE = 1;
	const int cCLIMB_ROPE = 2;
	const int cBALL_VAMPIRE = 2;
	const int cBALL_PIRATE = 3;
	const int cBALL_SANTA = 4;
	const int cBALL_MUMMY = 5;
	const int cBALL_HAZARDOUS = 6;
	#endregion CONSTANTS

	#region DEFINITIONS
	/// <summary>
	/// Worked example: row 0, mCountUp(20), fed gem events of 3, 10 and 9, stores 3, then 13, then
	/// 22 capped to 20 and reports achieved.
	/// </summary>
	public static stMissionDef[] missionDefinitions = new stMissionDef[]
	{
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_20_CURRENCY,			cEVENT_CURRENCY,			true,	false,	mCountUp( 20 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_50_CURRENCY,			cEVENT_CURRENCY,			true,	false,	mCountUp( 50 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_200_CURRENCY,			cEVENT_CURRENCY,			true,	false,	mCountUp( 200 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_500_CURRENCY,			cEVENT_CURRENCY,			true,	false,	mCountUp( 500 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_2_GEMS_1_RUN,			cEVENT_CURRENCY,			false,	false,	mCountUp( 2 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_5_GEMS_1_RUN,			cEVENT_CURRENCY,			false,	false,	mCountUp( 5 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_10_GEMS_1_RUN,			cEVENT_CURRENCY,			false,	false,	mCountUp( 10 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_1_GOLDEN_IDOL,			cEVENT_IDOL,				true,	false,	mCountUp( 1 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_10_GOLDEN_IDOLS,		cEVENT_IDOL,				true,	false,	mCountUp( 10 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_25_GOLDEN_IDOLS,		cEVENT_IDOL,				true,	false,	mCountUp( 25 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_SCORE_5_POINTS,					cEVENT_SCORE,				false,	false,	mReach( 5 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_SCORE_10_POINTS,				cEVENT_SCORE,				false,	false,	mReach( 10 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_SCORE_15_POINTS,				cEVENT_SCORE,				false,	false,	mReach( 15 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_SCORE_20_POINTS,				cEVENT_SCORE,				false,	false,	mReach( 20 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_SCORE_8_POINTS_5_TIMES,			cEVENT_SCORE,				true,	false,	mCountReached( 8, 5 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_SCORE_16_POINTS_3_TIMES,		cEVENT_SCORE,				true,	false,	mCountReached( 16, 3 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_COMPLETE_10_CHALLENGES,			cEVENT_COMPLETED_MISSIONS,	true,	true,	mCountUp( 10 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COMPLETE_25_CHALLENGES,			cEVENT_COMPLETED_MISSIONS,	true,	true,	mCountUp( 25 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COMPLETE_ALL_CHALLENGES,		cEVENT_COMPLETED_MISSIONS,	true,	true,	mCountUp( MISSION_COUNT - 1 ) ),	// all the others

		new stMissionDef( clMissionLocStrings.cMSTR_UNLOCK_5_CHARS,					cEVENT_NEW_BALL,			true,	true,	mCountUp( 5 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_UNLOCK_20_CHARS,				cEVENT_NEW_BALL,			true,	true,	mCountUp( 20 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_UNLOCK_ALL_CHARS,				cEVENT_NEW_BALL,			true,	true,	mCountUp( clGameDefs.cNUMBER_PRODUCTS - 1 ) ),	// ball 0 is owned from the start

		new stMissionDef( clMissionLocStrings.cMSTR_HIT_SPIKE_40_TIMES,				cEVENT_HAZARD_HIT,			true,	false,	mCountKind( cHAZARD_SPIKE, 40 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_HIT_BOULDER_30_TIMES,			cEVENT_HAZARD_HIT,			true,	false,	mCountKind( cHAZARD_BOULDER, 30 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_HIT_ARROW_20_TIMES,				cEVENT_HAZARD_HIT,			true,	false,	mCountKind( cHAZARD_ARROW, 20 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_HIT_BIRD_15_TIMES,				cEVENT_HAZARD_HIT,			true,	false,	mCountKind( cHAZARD_BIRD, 15 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_HIT_FIRE_50_TIMES,				cEVENT_HAZARD_HIT,			true,	false,	mCountKind( cHAZARD_FIRE, 50 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_AVOID_HAZARD_SPIKE_60_TIMES,	cEVENT_HAZARD_AVOID,		true,	false,	mCountKind( cHAZARD_SPIKE, 60 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_AVOID_HAZARD_FIRE_100_TIMES,	cEVENT_HAZARD_AVOID,		true,	false,	mCountKind( cHAZARD_FIRE, 100 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_AVOID_HAZARD_ARROW_70_TIMES,	cEVENT_HAZARD_AVOID,		true,	false,	mCountKind( cHAZARD_ARROW, 70 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_AVOID_HAZARD_BOULDER_45_TIMES,	cEVENT_HAZARD_AVOID,		true,	false,	mCountKind( cHAZARD_BOULDER, 45 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_JUMP_SAME_BOULDER_3_TIMES,		cEVENT_HAZARD_AVOID,		false,	false,	mCountSame( cHAZARD_BOULDER, 3 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_JUMP_SAME_FIRE_5_TIMES,			cEVENT_HAZARD_AVOID,		false,	false,	mCountSame( cHAZARD_FIRE, 5 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_AS_VAMPIRE,				cEVENT_PLAY_AS,				false,	false,	mCountKind( cBALL_VAMPIRE, 1 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_AS_PIRATE,					cEVENT_PLAY_AS,				false,	false,	mCountKind( cBALL_PIRATE, 1 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_AS_SANTA,					cEVENT_PLAY_AS,				false,	false,	mCountKind( cBALL_SANTA, 1 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_AS_MUMMY,					cEVENT_PLAY_AS,				false,	false,	mCountKind( cBALL_MUMMY, 1 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_AS_HAZARDOUS,				cEVENT_PLAY_AS,				false,	false,	mCountKind( cBALL_HAZARDOUS, 1 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_SHARE_SCORE_WITH_FRIEND,		cEVENT_SHARE,				true,	true,	mCountUp( 1 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_10_TIMES,					cEVENT_PLAY,				true,	false,	mCountUp( 10 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_50_TIMES,					cEVENT_PLAY,				true,	false,	mCountUp( 50 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_100_TIMES,					cEVENT_PLAY,				true,	false,	mCountUp( 100 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_400_TIMES,					cEVENT_PLAY,				true,	false,	mCountUp( 400 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_PLAY_1000_TIMES,				cEVENT_PLAY,				true,	false,	mCountUp( 1000 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_CLIMB_250_LADDERS,				cEVENT_CLIMB,				true,	false,	mCountKind( cCLIMB_LADDER, 250 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_CLIMB_50_VINES,					cEVENT_CLIMB,				true,	false,	mCountKind( cCLIMB_VINE, 50 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_CLIMB_35_ROPES,					cEVENT_CLIMB,				true,	false,	mCountKind( cCLIMB_ROPE, 35 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_MASTER_CLIMBER,					cEVENT_CLIMB,				true,	false,	mCountKind( cANY_KIND, 500 ) ),

		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_5_GIFTS,				cEVENT_FREE_GIFT,			true,	true,	mCountUp( 5 ) ),
		new stMissionDef( clMissionLocStrings.cMSTR_COLLECT_20_GIFTS,				cEVENT_FREE_GIFT,			true,	true,	mCountUp( 20 ) ),
	};
	#endregion DEFINITIONS

	#region CALLBACKS
	// Stores the progress in the slot, capped at the target, and says whether the target is met.
	static int mSetProgress( int aSlot, int aAmount, int aTarget )
	{
		// A target of 20 with an amount of 22 stores 20, so the stored progress never passes the
		// target; any later call also reports achieved.
		if( aAmount >= aTarget )
		{
			clMissionSystem.missionSlots[aSlot].executedAmount = aTarget;
			return cRET_ACHIEVED;
		}
		clMissionSystem.missionSlots[aSlot].executedAmount = aAmount;
		return cRET_EXECUTED;
	}

	// Adds paramCount.
	static delEvaluateConditions mCountUp( int aTarget )
	{
		// paramCount is added as the amount, for example 3 gems. This callback never returns
		// not-defined, so every event of its type counts.
		return ( eventName, paramCount, paramData, slot ) =>
			mSetProgress( slot, clMissionSystem.missionSlots[slot].executedAmount + paramCount, aTarget );
	}

	// Adds one when paramCount is the mission's kind (or for any kind).
	static delEvaluateConditions mCountKind( int aKind, int aTarget )
	{
		return ( eventName, paramCount, paramData, slot ) =>
		{
			// A spike-hit row has kind 0, so a boulder hit (1) returns not-defined and leaves its
			// slot unchanged; an any-kind row skips this check.
			if( aKind != cANY_KIND && paramCount != aKind )
			{
				return cRET_NOT_DEFINED;
			}
			// Adds one per matching event, whatever else the event carries.
			return mSetProgress( slot, clMissionSystem.missionSlots[slot].executedAmount + 1, aTarget );
		};
	}

	// Keeps the best paramCount seen.
	static delEvaluateConditions mReach( int aTarget )
	{
		// mReach(15) fed scores of 9, 12 and 7 keeps 12; a later 16 stores 15 and reports
		// achieved.
		return ( eventName, paramCount, paramData, slot ) =>
			mSetProgress( slot, Mathf.Max( clMissionSystem.missionSlots[slot].executedAmount, paramCount ), aTarget );
	}

	// Adds one each time paramCount reaches the threshold.
	static delEvaluateConditions mCountReached( int aThreshold, int aTarget )
	{
		return ( eventName, paramCount, paramData, slot ) =>
		{
			// For mCountReached(8, 5), a score of 8 counts and a 7 does not; a score of 20 still
			// counts only once.
			if( paramCount < aThreshold )
			{
				return cRET_NOT_DEFINED;
			}
			return mSetProgress( slot, clMissionSystem.missionSlots[slot].executedAmount + 1, aTarget );
		};
	}

	// Counts events of the kind in a row on the same object (paramData); bufferValue holds the object.
	static delEvaluateConditions mCountSame( int aKind, int aTarget )
	{
		return ( eventName, paramCount, paramData, slot ) =>
		{
			// An event with no object, or of another kind, returns here before bufferValue is
			// touched. It therefore neither counts nor breaks the streak.
			if( paramCount != aKind || paramData == null )
			{
				return cRET_NOT_DEFINED;
			}
			// The object's hash code stands for its identity in the int bufferValue. Jumps over
			// fire objects A, A, B give counts of 1, 2, then 1 again.
			int wId = paramData.GetHashCode();
			int wAmount = clMissionSystem.missionSlots[slot].executedAmount + 1;
			if( clMissionSystem.missionSlots[slot].bufferValue != wId )
			{
				clMissionSystem.missionSlots[slot].bufferValue = wId;
				wAmount = 1;
			}
			// Only a different object of the same kind restarts the count at 1. The restarted
			// amount still goes through mSetProgress, so a target of 1 would be met at once.
			return mSetProgress( slot, wAmount, aTarget );
		};
	}
	#endregion CALLBACKS
}
