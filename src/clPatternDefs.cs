/*
 * Stores patterns of the normal action in one bucket per difficulty, from Easy to Hard.
 * mAddPattern appends a new entry with its path, and mAddElement appends an element to the most
 * recent entry of that difficulty. A pattern must therefore be added before its elements.
 */
using UnityEngine;

[System.Serializable]
public class clPatternDefs 
{
    public clPatternBase.stPattern[] pNormal;

    public static readonly string cPATH_FILE_SAVE = "/Resources/Data/PatternDefs.bytes";
    public static readonly string cPATH_FILE_LOAD = "Data/PatternDefs";

    public clPatternDefs()
    {
        // With Hard equal to 2, this creates three buckets indexed by difficulty value; the Null
        // difficulty of -1 has no bucket.
        pNormal = new clPatternBase.stPattern[(int)clPatternBase.enPatternDifficulty.Hard + 1];
        for (int i = 0; i <= (int)clPatternBase.enPatternDifficulty.Hard; i++)
        {
            pNormal[i] = new clPatternBase.stPattern();
            pNormal[i].pDifficulty = i;
            pNormal[i].pPattern = new System.Collections.Generic.List<clPatternBase.stPatternEntry>();
        }
    }

    //===========================================================================

    private void mAddPatternEntry(ref clPatternBase.stPattern aPattern, int aDifficulty, clPatternBase.stVector3EX [] aPath)
    {
		clPatternBase.stPatternEntry lTempPattern = new clPatternBase.stPatternEntry();
		lTempPattern.pName = string.Empty;
		lTempPattern.pPath = aPath;
		lTempPattern.pElement = new System.Collections.Generic.List<clPatternBase.stElementEntry>();

        aPattern.pDifficulty = aDifficulty;
        // The ref parameter makes the difficulty assignment land in the stored array element
        // rather than in a copy.
        aPattern.pPattern.Add(lTempPattern);
    }

    //===========================================================================

    public void mAddElementEntry(ref clPatternBase.stPattern aPType, int aDifficulty, clPatternBase.stElementEntry aElementEntry)
    {
        // On an empty list this index is -1, and the indexer throws.
        int lPatternIdx = aPType.pPattern.Count - 1;
        // The indexer returns a copy of the struct, but pElement refers to the same List, so the
        // Add reaches the stored entry.
        aPType.pPattern[lPatternIdx].pElement.Add(aElementEntry);
    }

    //===========================================================================

    public void mAddElement(int aPType, int aDifficulty, clPatternBase.stElementEntry aElementEntry)
    {
            // Only the Normal action is handled; any other action leaves the data unchanged.
            // aDifficulty must be between 0 and 2.
            switch (aPType)
            {
            case (int)clPatternBase.enPatternAction.Normal:
                mAddElementEntry(ref pNormal[aDifficulty], aDifficulty, aElementEntry);
                break;
            }
    }

    //===========================================================================

    public void mAddPattern(int aType, int aDifficulty, clPatternBase.stVector3EX [] aPath)
    {
            // As with mAddElement, actions other than Normal are ignored, and aDifficulty indexes
            // the three buckets.
            switch (aType)
            {
            case (int)clPatternBase.enPatternAction.Normal:
                mAddPatternEntry(ref pNormal[aDifficulty], aDifficulty, aPath);
                break;
            }
    }
}
