/*
 * Tracks mission progress through slots that mirror a saved per-mission profile. Game code reports
 * events through NotifyMissionEvent, which passes each event to the callbacks of the missions
 * registered for that event. Awake must run first: it allocates the static slot, scan-index and
 * profile arrays, loads or creates the save file, and fills the slots. Most entry points return
 * early while disableSystem is true, which is its initial value until Awake clears it. Each frame,
 * Process shows queued completion messages one at a time, saves progress on request, and raises a
 * completed-missions event with the number of completions since the last frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class clMissionSystem : MonoBehaviour
{
	/// <summary>
	/// While true, the guarded methods return before touching the arrays that only Awake allocates.
	/// SetMissionSystemActive can also change this flag.
	/// </summary>
	public static bool				disableSystem = true;
	public static bool bypassOperationsOnAwake = true;

	//Mission return codes, ids and counts
	const int	cRET_NOT_DEFINED			= -1;
	/// <summary>
	/// NotifyMissionEvent returns -1 when no callback reported anything, 0 when at least one
	/// reported progress, and 1 when any mission was completed.
	/// </summary>
	const int	cRET_EXECUTED				= 0;
	const int	cRET_ACHIEVED				= 1;
	const int	cMISSION_ID_NOT_DEFINED		= -1;
	const int	cMISSION_EVENT_COUNT		= 15;
	/// <summary>
	/// Process raises this event with the number of missions completed since the previous frame.
	/// </summary>
	const int	cEVENT_COMPLETED_MISSIONS	= 3;
	/// <summary>
	/// The profile keeps 100 records in memory and in the file, whatever MISSION_COUNT is. Slot i
	/// reads record i, so this must be at least MISSION_COUNT.
	/// </summary>
	const int	cPROFILE_STATUS_COUNT		= 100;

	
	/// <summary>
	/// Shows completion messages for queued slot indices, one at a time. In idle it spawns a
	/// message for the next slot; in display-wait it waits until that message object is gone.
	/// </summary>
	public class clIngameAchievementDisplayData
	{
		public		clMissionSystem manager				= null;
		public		Queue<int>		slotQueue			= null;
		public		int				currentSlotID		= -1;
		public		int				currentState		= 0;
		public		clMissionFeedback	feedbackScript	= null;
	
		public const int	STATE_IDLE			= 0;
		public const int	STATE_DISPLAY_WAIT	= 1;
		
		public clIngameAchievementDisplayData( clMissionSystem manager_ )
		{
			manager = manager_;
			slotQueue = new Queue<int>();
			resetInGameMissionAchievementDisplay();
		}

		public void RegisterMissionSlotCompleted( int slotID_ )
		{
			slotQueue.Enqueue( slotID_ );
		}

		/// <summary>
		/// Drops pending slots and destroys any message on screen. The constructor calls it while
		/// feedbackScript is still null, so there it only clears the queue and state.
		/// </summary>
		public void resetInGameMissionAchievementDisplay()
		{
			currentSlotID = -1;
			while( slotQueue.Count != 0 )
			{
				slotQueue.Dequeue();
			}
			currentState = STATE_IDLE;
			if( feedbackScript != null )
			{
				Object.DestroyObject( feedbackScript.gameObject );
				feedbackScript = null;
			}
		}
		
		public void processInGameMissionAchievementDisplay()
		{
			switch( currentState )
			{
				case STATE_IDLE:
					if( slotQueue.Count != 0 )
					{
						currentSlotID = slotQueue.Dequeue();
						// The slot index selects an entry in the outer class's static
						// missionSlots. The mission's description is then picked by the current
						// language index.
						int missionId =	missionSlots[currentSlotID].missionID;
						GameObject feedbackObj = Object.Instantiate( manager.feedbackPrefab );
						if( feedbackObj != null )
						{
							feedbackScript = feedbackObj.GetComponent<clMissionFeedback>();
							if( feedbackScript == null )
							{
								Debug.Log( "ERROR: Unable to retrieve feedback script from feedback prefab!" );
								// When the component is missing, the state stays idle, so this
								// slot's message is dropped and the next queued slot is tried on a
								// later frame.
								break;
							}
							feedbackScript.SetText( clMissionDefs.missionDefinitions[missionId].missionDesc[ clGameData.pLocalization.pLanguageIdx ] );
						}
						else
						{
							Debug.Log( "ERROR: Unable to instantiate mission feedback object" );
						}
						// This is reached after a successful spawn and also when Instantiate
						// returned null. In the second case, display-wait moves back to idle as
						// soon as feedbackScript compares null.
						currentState = STATE_DISPLAY_WAIT;
					}
					break;

				case STATE_DISPLAY_WAIT:
					// clMissionFeedback destroys its own object after fading out. Unity's
					// overloaded equality then makes this reference compare equal to null, which
					// ends the wait.
					if( feedbackScript == null )
					{
						currentState = STATE_IDLE;
					}
					break;
			}
		}
	}

	private static clMissionSystem instance;
	protected			clIngameAchievementDisplayData	inGameAchievementDisplayData = null;
	/// <summary>
	/// Holds one entry per mission, with slot i holding mission i after ReloadMissionSlots.
	/// </summary>
	public static		clMissionDefs.stMissionData[]	missionSlots = null;
	/// <summary>
	/// Stores, per event, an inclusive range of slots for NotifyMissionEvent to scan.
	/// BuildMissionSlotsScanIndexes fills it.
	/// </summary>
	public static		int[]							missionClassScanStartIndex;
	public static		int[]							missionClassScanEndIndex;
	public GameObject	feedbackPrefab = null;
	
	/// <summary>
	/// While true, NotifyMissionEvent ignores every event. SetupMissionSystemSlots sets it back to
	/// false.
	/// </summary>
	public static bool	ignoreMissionNotifications = false;
	
	//Profile data
	public static clMissionDefs.stMissionProfileData pProfilesMissionData;




    //Intermediate evaluation vars
    public static bool imediateEvaluationRequestFlag = false;

	//default data path
	string										pFilePath;												//data path
	const string								cDATA_FILENAME								= "ms.dat";					//data filename

	//Completed missions counting
	public static int							missionCompletedOnexecutionFrameCount;
	/// <summary>
	/// NotifyMissionEvent raises this flag and the count beside it; Process reads and clears both
	/// on its next call.
	/// </summary>
	public static bool							missionCompletedProcessFlag;
	
	
	/*==========================================================================*/
	/* MONOBEHAVIOUR INTERFACE													*/

	void Awake()
	{ 
        instance = this;
        disableSystem = false;
		ignoreMissionNotifications = false;
		imediateEvaluationRequestFlag = false;
		
		missionCompletedOnexecutionFrameCount = 0;
		missionCompletedProcessFlag = false;
		
		//Allocate arrays
		missionSlots = new clMissionDefs.stMissionData[ clMissionDefs.MISSION_COUNT ];
		missionClassScanStartIndex = new int[ cMISSION_EVENT_COUNT ];
		missionClassScanEndIndex = new int[ cMISSION_EVENT_COUNT ];
		
		inGameAchievementDisplayData = new clMissionSystem.clIngameAchievementDisplayData( this );
		
		// This must come before the load, which writes into the status array it allocates. If
		// there is no save file, these zeroed records are written to a new file.
		ResetProfileData();
		
		pFilePath	= clAuxFunctions.mGetApplicationSavePath() + cDATA_FILENAME; 					//data path
		bool file = System.IO.File.Exists( pFilePath );
		if( file == true )
		{
			mLoadData();
		}
		else
		{
			mSaveData();
		}
		
		// The slots are filled after the load, so saved completion and progress decide which slots
		// are active.
		SetupMissionSystemSlots();
		bypassOperationsOnAwake = false;
	}
	
	void Update()
	{
		Process();
	}

	public static clMissionSystem GetInstance()
	{
		return instance;
	}
	
	public void ClearVisuals()
	{
		inGameAchievementDisplayData.resetInGameMissionAchievementDisplay();  
	}
	
	/*==========================================================================*/
	/* PUBLIC METHODS															*/	
	
	public void SetupMissionSystemSlots()
	{
		if( disableSystem == true )
		{
			return;
		}

		// The slots are cleared, refilled from the profile, and then the per-event scan ranges are
		// rebuilt from the mission definitions.
		ResetMissionSlotsForProfileLoading();
		ReloadMissionSlots();
		BuildMissionSlotsScanIndexes(); 
		
		if( feedbackPrefab == null){
			Debug.Log( "ERROR: No feedback prefab found! Attach the prefab for in game mission display." );
		}
		
		//Check
		ignoreMissionNotifications = false;
	}
	
		
	//==========================================================================//
	//==========================================================================//
	//This is called once a frame, to process the mission system related things.//
	private void Process()
	{
		if( disableSystem == true )
		{
			return;
		}
		
		// The display advances before any evaluation, so slots queued during this frame's
		// notifications are shown starting on a later call.
		inGameAchievementDisplayData.processInGameMissionAchievementDisplay();  
		
		if( imediateEvaluationRequestFlag == true )
		{
			// The flag is cleared before saving, so a request made during the save's work is not
			// lost.
			imediateEvaluationRequestFlag = false;
			EvaluateMissionSlotsCompletion();
		}

		//completed mission test
		if( missionCompletedProcessFlag == true )
		{
			// The flag and count are cleared before event 3 is raised. Completions caused by that
			// event's own callbacks are then counted for the next frame. For example, two
			// completions in one frame raise event 3 with a count of 2; if that completes a
			// further mission, event 3 fires again next frame with a count of 1.
			missionCompletedProcessFlag = false;
			int lCompletedCount = missionCompletedOnexecutionFrameCount;
			missionCompletedOnexecutionFrameCount = 0;
			
			NotifyMissionEvent( cEVENT_COMPLETED_MISSIONS, lCompletedCount, null );
		}
	}
	
	
	public static void EvaluateMissionSlotsCompletion()
	{
		if( disableSystem == true )
		{
			return;
		}

		for( int i = 0; i < clMissionDefs.MISSION_COUNT; i++ )
		{
			// Only active slots are copied. Completed missions sit in inactive slots after a
			// reload, so their saved records keep their values.
			if( missionSlots[i].slotActive != 0 )
			{
				int missionIndex = missionSlots[i].missionID;
				
				pProfilesMissionData.pStatus[missionIndex].pExecutedAmount = missionSlots[i].executedAmount;
				pProfilesMissionData.pStatus[missionIndex].pCompleted = missionSlots[i].missionDone;
			}
		}
		
		//Save data
		clMissionSystem lInstance = clMissionSystem.GetInstance();
		if( lInstance != null )
		{
			// The whole profile file is rewritten on each evaluation.
			lInstance.mSaveData();
		}
	}
	
	
	/*==========================================================================*/
	/* STATIC METHODS															*/	

	public bool MissionsAcomplished()
	{
		if( disableSystem == true )
		{
			return false;
		}

		for( int i = 0; i < clMissionDefs.MISSION_COUNT; i++ )
		{
			// True if any slot has been completed since the slots were last reset, because only
			// ReloadMissionSlots and ResetMissionSlotsForProfileLoading clear this flag.
			if( missionSlots[i].displayEndGameAchievement == 1 )
			{
				return true;
			}
		}
		return false;
	}
	
	public static int GetMissionsAcomplishedCount()
	{
		int lCount = 0;
		for( int i = 0; i < clMissionDefs.MISSION_COUNT; i++ )
		{
			// This counts from the saved profile, not the slots. A mission completed in this
			// session counts only after EvaluateMissionSlotsCompletion has copied it across.
			if( pProfilesMissionData.pStatus[ i ].pCompleted == 1 )
			{
				lCount++;
			}
		}
		return lCount;
	}
	
	//==========================================================================//
	//==========================================================================//
	//This function goes through all the slots and fill them with missions from//
	//the respective level.													//
	public static void ReloadMissionSlots()
	{
		if( disableSystem == true )
		{
			return;
		}

		int missionToPut = 0;
		for( int slot = 0; slot < clMissionDefs.MISSION_COUNT; slot++ )
		{
			// Slot and mission share an index, so missionClass below also equals the mission
			// index.
			missionToPut = slot;
			
			// A completed mission keeps its slot but leaves it inactive, and its other slot fields
			// are left as ResetMissionSlotsForProfileLoading set them.
			if( pProfilesMissionData.pStatus[ missionToPut ].pCompleted == 1 )
			{
				missionSlots[slot].missionID			= missionToPut;
				missionSlots[slot].slotActive			= 0; //deactivate the slot
			}
			else
			{
				missionSlots[slot].missionID			= missionToPut;
				missionSlots[slot].missionClass			= slot;
				missionSlots[slot].slotActive			= 1; //activate the slot
				missionSlots[slot].missionDone			= 0;
				// Missions marked overTime resume their saved progress; all others start again
				// from zero.
				if( clMissionDefs.missionDefinitions[missionToPut].overTime == true )
				{
					missionSlots[slot].executedAmount		= pProfilesMissionData.pStatus[ missionToPut ].pExecutedAmount;
				}
				else
				{
					missionSlots[slot].executedAmount		= 0; //if the mission is not entitled for over the runs executions, reset its
				}
				missionSlots[slot].displayInGameAchievement	= 0;
				missionSlots[slot].displayEndGameAchievement= 0;
			}
		}
	}
	
	//==========================================================================//
	//==========================================================================//
	//This function build the array of scan indexes, which is going to be used	//
	//to notify the each class of mission when an event occur.					//
	private static void BuildMissionSlotsScanIndexes()
	{
		for( int classIdx = 0; classIdx < cMISSION_EVENT_COUNT; classIdx++ )
		{
			bool locatedFirstInClass = false;
			missionClassScanEndIndex[ classIdx ] = -1;	// an event with no missions gets an empty range
			for( int slot = 0; slot < clMissionDefs.MISSION_COUNT; slot++ )
			{
				if( locatedFirstInClass == false )
				{
					// For example, if the missionEvent values by slot are 0, 0, 3, 3, 5, then
					// event 3 gets start 2 and end 3, and event 1 gets end -1, so nothing is
					// scanned for it.
					if( classIdx == clMissionDefs.missionDefinitions[slot].missionEvent )
					{
						locatedFirstInClass = true;
						missionClassScanStartIndex[ classIdx ] = slot;
						missionClassScanEndIndex[ classIdx ] = slot;
					}
				}
				else
				{
					// The scan stops at the first slot belonging to another event. Only the first
					// contiguous run of each event is covered, so the definitions must be grouped
					// by event.
					if( classIdx != clMissionDefs.missionDefinitions[slot].missionEvent )
					{
						break;
					}
					missionClassScanEndIndex[ classIdx ] = slot;
				}
			}
		}
	}

	/// <summary>
	/// eventName indexes arrays of cMISSION_EVENT_COUNT, so it must be between 0 and 14.
	/// </summary>
	public static int NotifyMissionEvent( int eventName, int paramCount, Object paramData = null )
	{
		int returnValue = cRET_NOT_DEFINED;
		int missionAchieved = cRET_NOT_DEFINED;
		
		if( disableSystem == true || ignoreMissionNotifications == true )
		{
			//Not going to be accused
			return returnValue;
		}
		
		// The range is inclusive; an event with no missions has an empty range.
		for( int slot = missionClassScanStartIndex[ eventName ]; slot <= missionClassScanEndIndex[ eventName ]; slot++ )
		{
			if( missionSlots[slot].slotActive == 0 )
			{
				continue;
			}
			// Completed slots are skipped, so each mission is reported as achieved at most once
			// until the slots are reloaded.
			if( missionSlots[slot].missionDone == 1 )
			{
				continue;
			}
			
			int missionID = missionSlots[slot].missionID;
			returnValue = cRET_NOT_DEFINED;	// a slot without a callback is not evaluated
			if( clMissionDefs.missionDefinitions[missionID].evaluateConditionsCallBack != null )
			{
				// The callback also receives the slot index, so it can update that slot's progress
				// fields.
				returnValue = clMissionDefs.missionDefinitions[missionID].evaluateConditionsCallBack( eventName, paramCount, paramData, slot ); //Call the accusation callback.
			}
			
			// Only the executed and achieved codes are acted on; any other return value is
			// ignored.
			switch( returnValue )
			{ 
				case cRET_EXECUTED:
					// Once any slot is achieved, later progress from other slots cannot lower the
					// return value back to executed.
					if( missionAchieved != cRET_ACHIEVED )
					{
						missionAchieved = cRET_EXECUTED;
					}

					if( clMissionDefs.missionDefinitions[missionID].requireImediateEvaluation == true )
					{
						imediateEvaluationRequestFlag = true;
					}
					break;
				
				case cRET_ACHIEVED:

					// Marking the slot done stops further callbacks for it. The end-game flag is
					// what MissionsAcomplished checks.
					missionSlots[slot].missionDone = 1;
					missionSlots[slot].displayInGameAchievement = 1;
					missionSlots[slot].displayEndGameAchievement = 1;
				
					clMissionSystem manager = GetInstance();
					if( manager != null )
					{
						manager.inGameAchievementDisplayData.RegisterMissionSlotCompleted( slot );
					}
					else
					{
						Debug.Log( "ERROR: Mission system manager instance is null!" );
					}
				
					if( clMissionDefs.missionDefinitions[missionID].requireImediateEvaluation == true )
					{
						imediateEvaluationRequestFlag = true;
					}
			
					missionAchieved = returnValue;

					//completed missions test
					missionCompletedOnexecutionFrameCount ++;
					missionCompletedProcessFlag = true;

					break;
			}
		}
		return missionAchieved;
	}
	
	
	public static void ResetProfileData()
	{
		// Resetting always sets version 1, and every save writes the version field.
		pProfilesMissionData.pVersion = 1;
		// A new array replaces any loaded records, so calling this after mLoadData discards the
		// loaded progress.
		pProfilesMissionData.pStatus = new clMissionDefs.stMissionStatus[ cPROFILE_STATUS_COUNT ];
		for( int slot = 0; slot < cPROFILE_STATUS_COUNT; slot++ )
		{
			pProfilesMissionData.pStatus[ slot ].pExecutedAmount = 0;
			pProfilesMissionData.pStatus[ slot ].pCompleted = 0;
		}
	}
	
	public static void ResetMissionSlotsForNewRun()
	{
		if( disableSystem == true )
		{
			return;
		}

		for( int slot = 0; slot < clMissionDefs.MISSION_COUNT; slot++ )
		{
			if( missionSlots[slot].slotActive == 0 )
			{
				continue;
			}
			if( missionSlots[slot].missionDone == 1 )
			{
				continue;
			}
			if( missionSlots[slot].missionID == cMISSION_ID_NOT_DEFINED )
			{
				continue;
			}
			
			int indexMission = missionSlots[slot].missionID;
			
			//Not entitled for over the runs executions
			if( clMissionDefs.missionDefinitions[indexMission].overTime == false )
			{
				//Reset executed amount
				missionSlots[slot].executedAmount = 0;
				missionSlots[slot].bufferValue = 0;
			}
		}
	}
	
	public static void ResetMissionSlotsForProfileLoading()
	{
		if( disableSystem == true )
		{
			return;
		}

		for( int slot = 0; slot < clMissionDefs.MISSION_COUNT; slot++ )
		{
			missionSlots[slot].slotActive = 0; //deactivate the slot
			// Slots are marked unassigned with -1, which ResetMissionSlotsForNewRun skips.
			missionSlots[slot].missionID = cMISSION_ID_NOT_DEFINED;
			missionSlots[slot].missionDone = 0;
			missionSlots[slot].missionClass			= 0;
			missionSlots[slot].executedAmount = 0;
			missionSlots[slot].displayInGameAchievement = 0;
			missionSlots[slot].displayEndGameAchievement = 0;
			missionSlots[slot].bufferValue = 0;
		}
	}
	
	public static void SetMissionSystemActive( bool state )
	{
		disableSystem = !state;
	}
	

	/*==========================================================================*/
	/* DATA MANAGEMENT															*/	
	//----------------------------------------------------------------------------------------//
	// Data management methods																  //
	//----------------------------------------------------------------------------------------//
	//Here we just load saved data from the device data structures. 						  //
	//Data loaded for the missions system consists in the missions currencies amounts.		  //
	//----------------------------------------------------------------------------------------//

	//Load Data
	public void mLoadData()
    {
		// The file layout is a version int, then for each of the 100 records an executed amount
		// and a completed flag, each an Int32. A file that is short or corrupt throws partway
		// through, leaving the data partly read; the using declarations close the stream.
		try
		{
			using System.IO.FileStream lAuxStream		= new System.IO.FileStream( pFilePath, System.IO.FileMode.Open );
			using System.IO.BinaryReader lAuxReader	= new System.IO.BinaryReader( lAuxStream );
			
			if( lAuxReader != null )
			{
				// The read order must match the write order in mSaveData exactly.
				pProfilesMissionData.pVersion = lAuxReader.ReadInt32();
				for( int i = 0; i < cPROFILE_STATUS_COUNT; i++ )
				{
					pProfilesMissionData.pStatus[i].pExecutedAmount = lAuxReader.ReadInt32();
					pProfilesMissionData.pStatus[i].pCompleted = lAuxReader.ReadInt32();
				}
			}
					
			lAuxReader.Close();
			lAuxStream.Close();
		}
		catch( System.Exception e )
		{
			Debug.Log("clMissionSystem::mLoadData -> Exception: " + e.ToString() );
		}
    }
	
	//Save Data
	public void mSaveData()
    {
		// FileMode.Create replaces any existing file. The layout is one version value plus 100
		// pairs, giving 201 Int32 values or 804 bytes.
		try
		{
			using System.IO.FileStream lAuxStream			= new System.IO.FileStream( pFilePath, System.IO.FileMode.Create );
			using System.IO.BinaryWriter lAuxWriter	= new System.IO.BinaryWriter( lAuxStream );
			
			if( lAuxWriter != null )
			{
				lAuxWriter.Write( pProfilesMissionData.pVersion );
				for( int i = 0; i < cPROFILE_STATUS_COUNT; i++ )
				{
					lAuxWriter.Write( pProfilesMissionData.pStatus[i].pExecutedAmount );
					lAuxWriter.Write( pProfilesMissionData.pStatus[i].pCompleted );
				}
			}
					
			lAuxWriter.Close();
			lAuxStream.Close();
		}
		catch( System.Exception e )
		{
			// On failure the error is only logged, and the profile in memory is left as it was.
			Debug.Log("clMissionSystem::mSaveData -> Exception: " + e.ToString() );
		}
    }
}
