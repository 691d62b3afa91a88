// Writes ../PatternDefs.bytes: the level patterns that clPatternManager reads (a clPatternDefs
// through BinaryFormatter). Run: dotnet run --project src/Resources/Data/PatternDefsWriter
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;

public static class clPatternDefsWriter
{
	/// <summary>
	/// Every pattern and element is filed under the Normal action; only the difficulty differs
	/// between the six patterns written here.
	/// </summary>
	const int cNORMAL = (int)clPatternBase.enPatternAction.Normal;
	/// <summary>
	/// Each path has exactly this many nodes, so every mPattern call passes twelve x values; a
	/// shorter list throws in the loop, and extra values are ignored.
	/// </summary>
	const int cNODES = 12;
	const int cEASY = clPatternBase.cPATTERN_DIFFICULTY_EASY;
	const int cMEDIUM = clPatternBase.cPATTERN_DIFFICULTY_MEDIUM;
	const int cHARD = clPatternBase.cPATTERN_DIFFICULTY_HARD;

	static clPatternDefs pDefs = new clPatternDefs();
	/// <summary>
	/// mPattern sets this and mElement reads it, so each element lands under the difficulty of the
	/// latest mPattern call. An mAdd placed before its pattern would be filed with the previous
	/// one.
	/// </summary>
	static int pDifficulty;

	// A pattern: its platform (id 0..5) first at relative y 0, and a 12-node path from y 0 up to the
	// platform's anchor (node 11), evenly spaced in y, through the x values given (first and last 0,
	// so any pattern joins any other).
	static void mPattern(int aDifficulty, int aPlatform, params float[] aPathX)
	{
		pDifficulty = aDifficulty;
		float wAnchor = clPlatform.mGetTopAnchorPoint(aPlatform);
		clPatternBase.stVector3EX[] wPath = new clPatternBase.stVector3EX[cNODES];
		// Node i sits at y = anchor * i / 11, computed in float. For an anchor of 22, node 3 is at
		// y 6 and node 11 at y 22.
		for (int i = 0; i < cNODES; i++) wPath[i] = new clPatternBase.stVector3EX(aPathX[i], wAnchor * i / (cNODES - 1), 0f);
		pDefs.mAddPattern(cNORMAL, pDifficulty, wPath);
		// The platform goes in right after its pattern and ahead of every mAdd call. It sits at
		// the pattern origin, with no behaviour, colours or activation distance.
		mElement(clGameDefs.cGAME_ELEMENT_PLATFORM, aPlatform, (int)clMonoBase.enBehavior.Null, 0f, 0f, 0f, 0, 0f);
	}

	// An element by prefab name ("Hazard_B") and behaviour letter, at x/y relative to the pattern.
	static void mAdd(string aName, char aBehavior, float aX, float aY, int aColors, float aAngle = 0f, float aDistActive = 0f)
	{
		// Only the prefix decides the type, checked in the order Item, Hazard, Enemy; any other
		// name, such as "Prop_C", becomes a prop.
		int wType = aName.StartsWith("Item") ? clGameDefs.cGAME_ELEMENT_ITEM : aName.StartsWith("Hazard") ? clGameDefs.cGAME_ELEMENT_HAZARD
			: aName.StartsWith("Enemy") ? clGameDefs.cGAME_ELEMENT_ENEMY : clGameDefs.cGAME_ELEMENT_PROP;
		// The id comes from the name's last letter, and the behaviour from the letter's offset
		// past enBehavior.A. For example, "Hazard_K" with 'C' gives id 10 and behaviour A + 2,
		// which relies on the lettered behaviours following A in order.
		mElement(wType, aName[aName.Length - 1] - 'A', aBehavior - 'A' + (int)clMonoBase.enBehavior.A, aX, aY, aAngle, aColors, aDistActive);
	}

	static void mElement(int aType, int aID, int aBehavior, float aX, float aY, float aAngle, int aColors, float aDistActive)
	{
		clPatternBase.stElementEntry wEntry = new clPatternBase.stElementEntry();
		wEntry.pType = aType;
		wEntry.pID = aID;
		wEntry.pBehavior = aBehavior;
		wEntry.pPosition = new clPatternBase.stVector3EX(aX, aY, 0f);
		wEntry.pAngle = aAngle;
		// Only the first settings value is filled, from the activation distance; the second stays
		// 0.
		wEntry.pSettings = new clPatternBase.stSettingsEX(aDistActive, 0f);
		wEntry.pColors = aColors;
		pDefs.mAddElement(cNORMAL, pDifficulty, wEntry);
	}

	public static void Main()
	{
		// Easy: nothing that kills below y 17, so the points at 5, 10 and 15 come first.
		mPattern(cEASY, 0, 0f, 0f, 0.5f, 1f, 1f, 0.5f, 0f, -0.5f, -1f, -0.5f, 0f, 0f);
		mAdd("Prop_A", 'A', -2.3f, 3f, 1);
		mAdd("Item_A", 'A', 0.7f, 6f, 2);
		mAdd("Prop_B", 'B', 2.3f, 8f, 1);
		mAdd("Item_D", 'B', 0f, 11f, 2, 0f, 2f);
		mAdd("Prop_C", 'A', -2.3f, 13f, 1);
		mAdd("Hazard_B", 'A', -2.4f, 17.5f, 3);
		mAdd("Hazard_D", 'A', -0.9f, 21f, 4);
		mAdd("Item_A", 'B', 0f, 24.5f, 2);

		mPattern(cMEDIUM, 1, 0f, -0.5f, -1f, -1f, -0.5f, 0f, 0.5f, 1f, 1f, 0.5f, 0f, 0f);
		mAdd("Prop_D", 'C', 2f, 2f, 1);
		mAdd("Item_B", 'A', 0f, 4f, 2);
		mAdd("Hazard_A", 'A', -1f, 7.6f, 5);
		mAdd("Enemy_E", 'A', 0f, 11f, 6);
		mAdd("Hazard_E", 'C', 1.3f, 12.5f, 3);
		mAdd("Prop_E", 'A', -2.3f, 16f, 1);
		mAdd("Hazard_H", 'C', 1f, 19f, 7);
		mAdd("Item_A", 'A', 0f, 25f, 2);

		mPattern(cMEDIUM, 2, 0f, 0.5f, 1f, 1f, 0.5f, 0f, -0.5f, -1f, -1f, -0.5f, 0f, 0f);
		mAdd("Prop_F", 'B', -2.3f, 2.5f, 1);
		mAdd("Item_C", 'D', 0f, 5f, 2, 0f, 1.5f);
		mAdd("Hazard_C", 'A', 1.9f, 8f, 4, 90f);
		mAdd("Hazard_K", 'A', -1.9f, 12.5f, 5);
		mAdd("Enemy_G", 'A', -0.5f, 15.3f, 8);
		mAdd("Prop_G", 'A', 2.3f, 17f, 1);
		mAdd("Hazard_L", 'A', 0f, 19.5f, 9);
		mAdd("Enemy_I", 'A', -0.5f, 23f, 6);
		mAdd("Item_A", 'B', 0f, 25.5f, 2);

		mPattern(cHARD, 3, 0f, 0f, -0.5f, -1f, -1f, -0.5f, 0.5f, 1f, 1f, 0.5f, 0f, 0f);
		mAdd("Enemy_A", 'A', 0f, 4f, 10, 0f, 2f);
		mAdd("Hazard_G", 'A', -2f, 7.9f, 11);
		mAdd("Prop_H", 'B', 2.3f, 10f, 1);
		mAdd("Hazard_F", 'E', 0f, 13.2f, 12);
		mAdd("Enemy_D", 'B', 0f, 17f, 13);
		mAdd("Hazard_M", 'C', 1.8f, 20.5f, 14);
		mAdd("Item_D", 'A', 0f, 25.5f, 2);

		mPattern(cHARD, 4, 0f, 0.5f, 1f, 1f, 0.5f, 0f, -0.5f, -1f, -1f, -0.5f, 0f, 0f);
		mAdd("Prop_I", 'A', -2.3f, 3f, 1);
		mAdd("Hazard_I", 'C', 2.3f, 5.3f, 15, 90f);
		mAdd("Enemy_B", 'E', 0f, 9f, 16, 0f, 3f);
		mAdd("Hazard_N", 'A', 0f, 13.2f, 3);
		mAdd("Enemy_H", 'A', -1.8f, 17f, 15);
		mAdd("Item_B", 'F', 0f, 21f, 2);
		mAdd("Hazard_D", 'C', 0f, 24.5f, 4);

		mPattern(cHARD, 5, 0f, -0.5f, -1f, -0.5f, 0f, 0.5f, 1f, 1f, 0.5f, 0f, -0.5f, 0f);
		mAdd("Prop_J", 'A', 2.3f, 3f, 1);
		mAdd("Enemy_C", 'A', 0f, 6f, 5);
		mAdd("Hazard_J", 'B', 1.6f, 10.5f, 7);
		mAdd("Enemy_F", 'A', 0f, 14f, 9);
		mAdd("Hazard_K", 'B', -0.6f, 18f, 11);
		mAdd("Item_C", 'A', 0f, 22f, 2);
		mAdd("Hazard_N", 'B', 0f, 25.5f, 13);

		// mDirectory gives this source file's folder as recorded at compile time, so the output
		// lands one level above the writer's project whatever the working directory. File.Create
		// replaces any earlier file.
		string wFile = Path.GetFullPath(Path.Combine(mDirectory(), "..", "PatternDefs.bytes"));
		using (FileStream wStream = File.Create(wFile))
		{
			new BinaryFormatter().Serialize(wStream, pDefs);
		}
		Console.WriteLine("wrote " + wFile);
	}

	/// <summary>
	/// Leave aFile unset so the compiler supplies the caller's source path.
	/// </summary>
	static string mDirectory([CallerFilePath] string aFile = "")
	{
		return Path.GetDirectoryName(aFile);
	}
}
