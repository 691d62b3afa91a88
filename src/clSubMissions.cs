/*
 * Builds the missions screen. Start creates one swipe block per mission, then sets the completion
 * gauge value, color and text from the accomplished count. It may also snap the swipe view to a
 * requested mission, and a back press returns to the main menu.
 */
using UnityEngine;

public class clSubMissions : clSubMenu
{
	/// <summary>
	/// -1 means no pending jump. Start consumes any other value once and resets it, so later visits
	/// open at the default position.
	/// </summary>
	public static int jumpToLastUnlockedMission = -1;
	public clMenuPositionComponent pMainPivot;
	public clMenuPositionComponent pPivotL;
	public clMenuPositionComponent pPivotR;

	public clSwipeControl swipeControl;								// Component that handles data of all swipe blocks instantiated
	public GameObject blockPrefab;

	public SpriteRenderer bottomCover;

	public TextMesh txtMissionProgress;
	public clMenuGauge gaugeMissionsProgress;
	public SpriteRenderer spritePercentageGauge;

	public SpriteRenderer[] themedSprites;
	public TextMesh[] themedTexts;

	public Color32 colorLess0p;
	public Color32 colorLess50p;
	public Color32 colorMore50p;
	public Color32 color100p;

	public void ApplyTheme()
	{
	}
		
	private void Awake()
	{
	}

	private void Start()
	{
		AddBlocks();
		ApplyTheme();

		//% gauge
		float w = 0f;

		int missionsAcomplished = clMissionSystem.GetMissionsAcomplishedCount();
		// The float cast avoids integer division; with 7 of 20 missions done, w is 0.35 rather
		// than 0.
		w = (float) missionsAcomplished / clMissionDefs.MISSION_COUNT;

		gaugeMissionsProgress.SetValue(w);

		// Full completion is checked on the count before the 0.5 split; exactly half takes the
		// at-or-above-half color.
		if(missionsAcomplished == clMissionDefs.MISSION_COUNT)
		{
			spritePercentageGauge.color = color100p;
		}
		else if(w < 0.5f)
		{
			spritePercentageGauge.color = colorLess50p;
		}
		else
		{
			spritePercentageGauge.color = colorMore50p;
		}

		//% progress text
		txtMissionProgress.text = missionsAcomplished + "/" + clMissionDefs.MISSION_COUNT + " " + clMissionLocStrings.cMSTR_UPPERCASE_MISSIONS[clGameData.pLocalization.pLanguageIdx];

		if(jumpToLastUnlockedMission != -1)
		{
			//move to the last unlocked mission
			int blockIndex = GetSwipeBlockIndexForMissionID(jumpToLastUnlockedMission);
			// An ID that is not found only logs, and the request is still cleared below.
			if(blockIndex != -1)
			{
				swipeControl.SnapToBlockIndex(blockIndex);
			}
			jumpToLastUnlockedMission = -1;
		}
	}

	/// <summary>
	/// Mission ID and slot both equal the loop index; only the final block, MISSION_COUNT-1, is
	/// flagged as last.
	/// </summary>
	private void AddBlocks()
	{
		for (int i = 0; i < clMissionDefs.MISSION_COUNT-1; i ++)
		{
			AddBlock(i, i, false);
		}
		AddBlock(clMissionDefs.MISSION_COUNT-1, clMissionDefs.MISSION_COUNT-1, true);
	}

	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition(0.3f);
		pPivotL.SpringToShowingPosition(0.6f);
		pPivotR.SpringToShowingPosition(0.6f);
	}

	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition(0.2f);
		pPivotL.SpringToHiddenPosition(0.0f);
		pPivotR.SpringToHiddenPosition(0.0f);
	}

	public override void RegisterObservers()
	{
		base.RegisterObservers ();
	
		//Notification Adding
		clNotificationCenter.AddObserver(this, "NTF_BACK_BTN_PRESSED");		//system back button pressed

		clNotificationCenter.AddObserver(this, "NTF_MODE_STOP");
		clNotificationCenter.AddObserver(this, "NTF_MODE_REPEAT");
		clNotificationCenter.AddObserver(this, "NTF_MODE_SHUFFLE");
	}

	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers ();
		
		//Notification Removing
		clNotificationCenter.RemoveObserver(this, "NTF_BACK_BTN_PRESSED" );
		
		clNotificationCenter.RemoveObserver(this, "NTF_MODE_STOP" );
		clNotificationCenter.RemoveObserver(this, "NTF_MODE_REPEAT" );
		clNotificationCenter.RemoveObserver(this, "NTF_MODE_SHUFFLE" );
	}

	/// <summary>
	/// Returns null with a log if the prefab is missing, lacks a swipe block component, or that
	/// component is not a mission block; in the last case the object has already been appended to
	/// the swipe control. SetParameters runs after AppendCustomBlock, so it receives the block's
	/// index as it stands after the append.
	/// </summary>
	public clSwipeControlBlock AddBlock(int missionID, int slotID, bool isLastBlock)
	{
		if(blockPrefab == null)
		{
			Debug.Log("ERROR: block model prefab is null! maybe its not assigned.");
			return null;
		}

		GameObject newBlock = Instantiate(blockPrefab);
		clSwipeControlBlock swipeBlockScript = newBlock.GetComponent<clSwipeControlBlock>();
		if(swipeBlockScript == null)
		{
			Debug.Log("ERROR: Unable to get swipe control block script from provided block prefab");
			return null;
		}

		swipeControl.AppendCustomBlock(newBlock);

		clSWBMission swipeBlockScriptSpecific = swipeBlockScript as clSWBMission;
		if(swipeBlockScriptSpecific == null)
		{
			Debug.Log("ERROR: unable to typecast swipe control block to mission block");
			return null;
		}
		swipeBlockScriptSpecific.SetParameters(swipeBlockScript.index, missionID, slotID, isLastBlock);

		return swipeBlockScript;
	}

	/// <summary>
	/// A linear search in block order returns the swipe index of the first matching mission, or -1
	/// with a log. The foreach casts every block to clSWBMission, so any other block type makes the
	/// cast throw.
	/// </summary>
	public int GetSwipeBlockIndexForMissionID(int targetMissionID)
	{
		foreach(clSWBMission block in swipeControl.blocks)
		{
			if(block.missionID == targetMissionID)
			{
				return block.index;
			}
		}
		Debug.Log("ERROR: Requested block with mission ID:" + targetMissionID + " was not found in the swipe control!");
		return -1;
	}

	public void NTF_BACK_BTN_PRESSED()
	{
		clMenuManager.GetInstance().RequestMenuIndex(Scene.MainMenu);
	}
}
