/*
 * Serves gameplay one pattern at a time from binary-deserialized definitions, walking each
 * difficulty's patterns in a shuffled order. Awake or mReset zeroes the indices and shuffles every
 * difficulty. Each mProcess call made while pEnabled is true computes the vertical offset, may
 * raise the difficulty and picks the next pattern. It then sends that pattern's path to the path,
 * points and player objects and exposes its first element in pElement. Callers walk the elements
 * with mNextEntry, which sets pEnabled again after the last one.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class clPatternManager : MonoBehaviour
{
	// CONST

	private const float cPATTERN_GAP            = 28.0f;
	private const int   cPATTERN_START_INDEX    = 0;

	//-----------------------------------------------------------------------------

	// VARS

	[HideInInspector]
	public bool pEnabled;

	/// <summary>
	/// Set only by mLoadPatternDefs; its pNormal array is indexed by difficulty value, and each
	/// entry holds that difficulty's pattern list.
	/// </summary>
	private clPatternDefs pPatternDefs;

	//-----------------------------------------------------------------------------

	// STRUCTS

	public struct stIndexes
	{
		public int pPattern;
		public int pElement;
		public int pNormal;
	}

	public struct stPatternAction
	{
		public clPatternBase.enPatternAction pPrevious;
		public clPatternBase.enPatternAction pCurrent;
	}

	/// <summary>
	/// pPattern is the definition index of the pattern in use and pElement the position in its
	/// element list; pNormal holds the active difficulty and the position in that difficulty's
	/// shuffled order.
	/// </summary>
	public struct stPatternCtrl
	{
		public int pPattern;
		public int pElement;
		public clPatternManager.stPatternInfo pNormal;
	}

	/// <summary>
	/// One shuffled order per difficulty, each a permutation of 0 to count minus one over that
	/// difficulty's patterns.
	/// </summary>
	public struct stPatternDiff
	{
		public int[] pEasy;
		public int[] pMedium;
		public int[] pHard;
	}

	public struct stPatternInfo
	{
		public int pDifficulty;
		public int pIndex;
	}

	public struct stPatterns
	{
		public stPatternDiff pNormal;
	}

	public struct stDistances
	{		
		public bool pEnabled;
		public int  pPatternCount;
	}

	private stPatternAction pAction;
    private clPatternBase.enPatternDifficulty pDifficulty;
    private clPatternBase.stPatternEntry pPattern;
	public  clPatternBase.stElementEntry pElement;
	private stPatternCtrl pPatternCtrl;
	private stPatterns pPatterns;
	private stDistances pDistances;

	public Vector2 pOffset;
	public Vector2 pMarker;
	public float pAnchor;

	//-----------------------------------------------------------------------------

	private void mLoadPatternDefs()
	{
        TextAsset TMP_File = Resources.Load(clPatternDefs.cPATH_FILE_LOAD) as TextAsset;
        Stream TMP_Steam = new MemoryStream(TMP_File.bytes);
        BinaryFormatter TMP_BinFormatter = new BinaryFormatter();
        pPatternDefs = (clPatternDefs)TMP_BinFormatter.Deserialize(TMP_Steam);
    }

	private void mSetStartingIndexes()
	{
		pPatternCtrl.pPattern             = cPATTERN_START_INDEX;
		pPatternCtrl.pElement             = cPATTERN_START_INDEX;
		pPatternCtrl.pNormal.pDifficulty  = cPATTERN_START_INDEX;
		pPatternCtrl.pNormal.pIndex       = cPATTERN_START_INDEX;
	}

	private void mPatternSequencer(int aSize, int aDifficulty, ref int[] aPattern)
	{
		aPattern = new int[aSize];

		if (aSize > 1)
		{			
			for (int i = 0; i < aSize; i++)
			{
				aPattern[i] = i;
			}
		}
	}

	private void mPatternMixer(int aSize, ref int[] aPattern)
	{
		// aSize 0 yields an empty array and aSize 1 yields [0] from default zeroing; neither case
		// touches the generator.
		aPattern = new int[aSize];

		if (aSize > 1)
		{
			int TMP_Count = 0;
			int TMP_Index = 0;

			List<int> TMP_TempIndex = new List<int>();

			for (int i = 0; i < aSize; i++)
			{
				TMP_TempIndex.Add(i);
			}

			UnityEngine.Random.seed = ((int)DateTime.Now.Ticks);

			// Draws without replacement, so each index appears once; for aSize 3, drawing list
			// positions 1, 0, 0 from [0,1,2] yields [1,0,2].
			while (TMP_TempIndex.Count > 0)
			{
				TMP_Index = UnityEngine.Random.Range(0, TMP_TempIndex.Count);
				aPattern[TMP_Count] = TMP_TempIndex[TMP_Index];
				TMP_Count++;
				TMP_TempIndex.RemoveAt(TMP_Index);
			}
		}
	}

	private void mPatternMixer()
	{
		// Without loaded definitions the three orders keep their old values, which right after
		// mReset means null.
		if (pPatternDefs != null)
		{
			int TMP_EasyIdx   = (int)clPatternBase.enPatternDifficulty.Easy;
			int TMP_MediumIdx = (int)clPatternBase.enPatternDifficulty.Medium;
			int TMP_HardIdx   = (int)clPatternBase.enPatternDifficulty.Hard;

			mPatternMixer(pPatternDefs.pNormal[TMP_EasyIdx].pPattern.Count, ref pPatterns.pNormal.pEasy);
			mPatternMixer(pPatternDefs.pNormal[TMP_MediumIdx].pPattern.Count, ref pPatterns.pNormal.pMedium);
			mPatternMixer(pPatternDefs.pNormal[TMP_HardIdx].pPattern.Count, ref pPatterns.pNormal.pHard);
		}
	}

	public void mReset()
	{
		// mReset does not reload definitions; mPatternMixer below rebuilds the cleared orders from
		// the ones Awake loaded.
		pPatterns	                = new stPatterns();
		pMarker    	                = Vector2.zero;
		pOffset   	                = Vector2.zero;
		pAnchor	  	                = 0.0f;
		pAction.pPrevious 	        = clPatternBase.enPatternAction.Null;
		pAction.pCurrent  	        = clPatternBase.enPatternAction.Normal;
		pDifficulty                 = clPatternBase.enPatternDifficulty.Easy;

		mSetStartingIndexes();
		mPatternMixer();
		
		pDistances.pEnabled          = true;
		pDistances.pPatternCount     = cPATTERN_START_INDEX;
		pEnabled                     = true;
	}

	/// <summary>
	/// Called once per served pattern, starting from count 0 on Easy. The first call leaves count
	/// at 1, the second raises the difficulty to Medium and the third to Hard, each rise resetting
	/// count to 1 and pIndex to 0. The fourth call turns progression off, so Easy and Medium serve
	/// one pattern each and Hard serves the rest.
	/// </summary>
	private void mSetDifficulty()
	{
		if (pDistances.pEnabled)
		{
			pDistances.pPatternCount++;

			const int cEASY   = (int)clPatternBase.enPatternDifficulty.Easy;
			const int cMEDIUM = (int)clPatternBase.enPatternDifficulty.Medium;
			const int cHARD   = (int)clPatternBase.enPatternDifficulty.Hard;

			if (pDistances.pPatternCount > 1)
			{
				switch (pPatternCtrl.pNormal.pDifficulty)
				{
					case cEASY :
						pDistances.pPatternCount = cPATTERN_START_INDEX + 1;
						pDifficulty 			 = clPatternBase.enPatternDifficulty.Medium;
						pPatternCtrl.pNormal.pDifficulty = (int)pDifficulty;
						pPatternCtrl.pNormal.pIndex      = cPATTERN_START_INDEX;						
						break;
					case cMEDIUM :
						pDistances.pPatternCount = cPATTERN_START_INDEX + 1;
						pDifficulty 			 = clPatternBase.enPatternDifficulty.Hard;
						pPatternCtrl.pNormal.pDifficulty = (int)pDifficulty;
						pPatternCtrl.pNormal.pIndex      = cPATTERN_START_INDEX;						
						break;
					case cHARD   :
						pDistances.pPatternCount = cPATTERN_START_INDEX + 1;
						pDistances.pEnabled      = false;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Truncation drops fractions, e.g. marker (3.7, 10.2) with anchor 28 gives offset (3, 38);
	/// nothing happens while pEnabled is false.
	/// </summary>
	public void mProcess()
	{
		if (pEnabled)
		{
			pOffset = new Vector2(pMarker.x, pMarker.y + pAnchor);

			pOffset.x = (int)pOffset.x;
			pOffset.y = (int)pOffset.y;

			mSetDifficulty();
			// Must follow mSetDifficulty so that a tier change has already reset pIndex before the
			// pattern is chosen.
			mSetPatternAction(ref pPatternDefs.pNormal, ref pPatterns.pNormal, ref pPatternCtrl.pNormal);

			pElement = pPattern.pElement[pPatternCtrl.pElement];
			pEnabled = false;
		}
	}

	/// <summary>
	/// Maps the current position in the active difficulty's shuffled order to a definition index
	/// and returns that order's length; an unmatched difficulty leaves both outputs as the caller
	/// set them.
	/// </summary>
	private void mGetPattern(ref stPatternDiff aPatternDiff, ref stPatternInfo aPatternInfo, ref int aPatternEntryIdx, ref int aPatternSetLength)
    {
        int     TMP_Idx  = aPatternInfo.pIndex;
        const int cEASY   = (int)clPatternBase.enPatternDifficulty.Easy;
        const int cMEDIUM = (int)clPatternBase.enPatternDifficulty.Medium;
        const int cHARD   = (int)clPatternBase.enPatternDifficulty.Hard;

        switch (aPatternInfo.pDifficulty)
        {
            case cEASY   :
                aPatternEntryIdx   = aPatternDiff.pEasy[TMP_Idx];
                aPatternSetLength  = aPatternDiff.pEasy.Length;
                break;
            case cMEDIUM :
                aPatternEntryIdx   = aPatternDiff.pMedium[TMP_Idx];
                aPatternSetLength  = aPatternDiff.pMedium.Length;
                break;
            case cHARD   :
                aPatternEntryIdx   = aPatternDiff.pHard[TMP_Idx];
                aPatternSetLength  = aPatternDiff.pHard.Length;
                break;
        }
    }

	/// <summary>
	/// Reads pIndex before advancing it, so the pattern served is the one at the current position.
	/// </summary>
	private void mSetPatternAction(ref clPatternBase.stPattern[] aPatternAction, ref stPatternDiff aPatternDiff, ref stPatternInfo aPatternInfo)
    {
		int     	   TMP_Diff			= aPatternInfo.pDifficulty;
		int     	   TMP_PatternIdx	= cPATTERN_START_INDEX;
		int     	   TMP_PatternCnt	= cPATTERN_START_INDEX;

		mGetPattern(ref aPatternDiff, ref aPatternInfo, ref TMP_PatternIdx, ref TMP_PatternCnt);

		pPatternCtrl.pPattern	    = TMP_PatternIdx;
        pPattern     		    	= aPatternAction[TMP_Diff].pPattern[TMP_PatternIdx];
		pPatternCtrl.pElement   	= cPATTERN_START_INDEX;

		Vector3[] TMP_Nodes = new Vector3[pPattern.pPath.Length];

		for (int i = 0; i < TMP_Nodes.Length; i++)
        {
            TMP_Nodes[i].x = pPattern.pPath[i].pX;
		    TMP_Nodes[i].y = pPattern.pPath[i].pY + pOffset.y;
			TMP_Nodes[i].z = pPattern.pPath[i].pZ;
        }

        clGameRefs.pPathManager.mUpdatePath(TMP_Nodes);
		// Needs at least two nodes; the points manager gets the height of the second-to-last node.
		clGameRefs.pPointsManager.mSetPatternPositionY(TMP_Nodes[TMP_Nodes.Length - 2].y);
		clGameRefs.pPlayer.pScript.mUpdatePosition();

		// Wraps to the start of the same order without reshuffling; with 3 patterns, index 2
		// becomes 0.
		aPatternInfo.pIndex = (aPatternInfo.pIndex + 1) < TMP_PatternCnt ? aPatternInfo.pIndex+1 : cPATTERN_START_INDEX;
    }

	/// <summary>
	/// After the last element, pElement keeps that element and pEnabled turns on, so the next
	/// mProcess serves a new pattern.
	/// </summary>
	public void mNextEntry()
	{
		pPatternCtrl.pElement++;
		if (pPatternCtrl.pElement < pPattern.pElement.Count)
			pElement = pPattern.pElement[pPatternCtrl.pElement];
		else
			pEnabled = true;
	}

	public int mGetPatternIdx()
    {
        return pPatternCtrl.pPattern;
    }

    public void mEnabled(bool aEnable)
	{
		pEnabled = aEnable;
	}

	/// <summary>
	/// Definitions must load before mPatternMixer, which sizes each order from their pattern
	/// counts.
	/// </summary>
	private void Awake()
	{
		pAction.pPrevious 	   = clPatternBase.enPatternAction.Null;
		pAction.pCurrent  	   = clPatternBase.enPatternAction.Normal;
		pDifficulty       	   = clPatternBase.enPatternDifficulty.Easy;

		mSetStartingIndexes();
		mLoadPatternDefs();
		mPatternMixer();

		pDistances.pEnabled          = true;
		pDistances.pPatternCount     = cPATTERN_START_INDEX;
		pEnabled                     = true;
	}
}
