/*
 * Holds the game's color themes and hands out swatch materials for them. cCOLOR_THEME lists ten
 * themes, each a background swatch index and a table of swatch index pairs. mGenerateTheme steps
 * through cTHEME_PLATFORM_INDEX to pick a theme, then draws 17 distinct entries from its table
 * into pTheme.pColors. The mGetMaterial methods map a caller's color ID through pTheme.pColors and
 * that table to an entry of pMaterials. Awake registers the component in clGameRefs and allocates
 * pTheme.pColors, which must happen before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class clColorPalette : MonoBehaviour {
	/// <summary>
	/// Number of color IDs per generated theme. Every table in cCOLOR_THEME has at least this many
	/// entries, the smallest exactly 17, so drawing without repeats never runs out.
	/// </summary>
	public const int cTHEME_COLORS_NUM = 17;
	/// <summary>
	/// Position of the current theme in cTHEME_PLATFORM_INDEX. Awake sets it to -1 so the first
	/// mGenerateTheme uses position 0.
	/// </summary>
	int pIndex;


	/// <summary>
	/// pA and pB are indices into pMaterials. mGetMaterialItem treats a pA of 0 as absent and falls
	/// back to pB.
	/// </summary>
	public struct stColorCombo
	{
		public int pA;
		public int pB;
		public stColorCombo(int aA, int aB)
		{
			pA = aA;
			pB = aB;
		}
	}

	/// <summary>
	/// One theme: pBGColor is the background swatch index into pMaterials, and pColorTable holds
	/// the pairs that color IDs are drawn from.
	/// </summary>
	public struct stColorTheme
	{
		public int pBGColor;
		public stColorCombo [] pColorTable;

		public stColorTheme(int aBGColor, stColorCombo [] aColorTable)
		{
			pBGColor = aBGColor;
			pColorTable = aColorTable;
		}
	}

	/// <summary>
	/// Current theme: pIndex selects a cCOLOR_THEME entry, and pColors[i] is the pColorTable
	/// position for color ID i. mGenerateTheme keeps these positions distinct. Before its first
	/// call they are all 0, so every ID reads entry 0 of theme 0.
	/// </summary>
	struct stTheme
	{
		public int pIndex;
		public int pBGColor;
		public int [] pColors;
	}
	stTheme pTheme;



	//THEMED COLORS! :) :)
	public static stColorTheme [] cCOLOR_THEME = {
		//#1
		new stColorTheme(1, new stColorCombo[] { 
			new stColorCombo(0, 3), new stColorCombo(10, 0), 
			new stColorCombo(14, 15), new stColorCombo(19, 0),

			new stColorCombo(0, 4), new stColorCombo(10, 13),
			new stColorCombo(15, 0), new stColorCombo(20, 0),

			new stColorCombo(0, 5), new stColorCombo(10, 15),
			new stColorCombo(15, 9), new stColorCombo(5, 0),

			new stColorCombo(0, 6), new stColorCombo(10, 5),
			new stColorCombo(16, 0), new stColorCombo(6, 0),

			new stColorCombo(0, 7), new stColorCombo(11, 0),
			new stColorCombo(17, 0)  
		}), 
		//#4
		new stColorTheme(4, new stColorCombo[] { 
			new stColorCombo(0, 15), new stColorCombo(13, 7), 
			new stColorCombo(16, 8), new stColorCombo(5, 8), 

			new stColorCombo(0, 16), new stColorCombo(15, 0), 
			new stColorCombo(18, 0), new stColorCombo(6, 0), 

			new stColorCombo(0, 18), new stColorCombo(15, 1),
			new stColorCombo(19, 0), new stColorCombo(8, 0), 

			new stColorCombo(0, 1), new stColorCombo(15, 7), 
			new stColorCombo(19, 7), new stColorCombo(0, 20), 

			new stColorCombo(15, 8), new stColorCombo(19, 8), 
			new stColorCombo(8, 16), new stColorCombo(0, 5), 

			new stColorCombo(16, 0), new stColorCombo(1, 0), 
			new stColorCombo(0, 6), new stColorCombo(16, 18), 

			new stColorCombo(1, 15), new stColorCombo(8, 13),
			new stColorCombo(0, 8), new stColorCombo(16, 1),
			new stColorCombo(20, 0)  

		}),
		
		//#5
		new stColorTheme(5, new stColorCombo[] { 
			new stColorCombo(0, 10), new stColorCombo(10, 0), 
			new stColorCombo(1, 4), new stColorCombo(7, 11), 

			new stColorCombo(8, 4), new stColorCombo(0, 11), 
			new stColorCombo(10, 16), new stColorCombo(2, 10), 

			new stColorCombo(7, 12), new stColorCombo(9, 16),
			new stColorCombo(0, 14), new stColorCombo(10, 1), 

			new stColorCombo(2, 1), new stColorCombo(7, 13),
			new stColorCombo(9, 8), new stColorCombo(0, 16), 

			new stColorCombo(10, 8), new stColorCombo(2, 8), 
			new stColorCombo(7, 14), new stColorCombo(0, 17), 

			new stColorCombo(11, 0), new stColorCombo(3, 0), 
			new stColorCombo(7, 3), new stColorCombo(0, 18),

			new stColorCombo(17, 15), new stColorCombo(3, 16), 
			new stColorCombo(7, 4), new stColorCombo(0, 1),

			new stColorCombo(1, 0), new stColorCombo(3, 8), 
			new stColorCombo(8, 0), new stColorCombo(0, 3), 

			new stColorCombo(1, 16), new stColorCombo(3, 9),
			new stColorCombo(8, 10), new stColorCombo(0, 8), 

			new stColorCombo(1, 2), new stColorCombo(7, 0),
			new stColorCombo(8, 2)  
		}), 
		
		//#6
		new stColorTheme(6, new stColorCombo[] { 
			new stColorCombo(0, 10), new stColorCombo(10, 0), 
			new stColorCombo(1, 0), new stColorCombo(0, 17),

			new stColorCombo(10, 8), new stColorCombo(1, 2),
			new stColorCombo(0, 18), new stColorCombo(11, 0), 

			new stColorCombo(3, 0), new stColorCombo(0, 1),
			new stColorCombo(14, 0), new stColorCombo(3, 7), 

			new stColorCombo(0, 3), new stColorCombo(16, 14), 
			new stColorCombo(4, 0), new stColorCombo(0, 4),

			new stColorCombo(16, 17), new stColorCombo(8, 0), 
			new stColorCombo(0, 7), new stColorCombo(17, 0), 

			new stColorCombo(8, 10), new stColorCombo(0, 8), 
			new stColorCombo(18, 0)  
		}), 
		
		//#7
		new stColorTheme(7, new stColorCombo[] { 
			
			new stColorCombo(10, 5), new stColorCombo(15, 0),
			new stColorCombo(3, 5), new stColorCombo(6, 10), 

			new stColorCombo(12, 6), new stColorCombo(15, 14), 
			new stColorCombo(4, 5), new stColorCombo(6, 1), 

			new stColorCombo(13, 10), new stColorCombo(15, 1),
			new stColorCombo(5, 10), new stColorCombo(8, 15),

			new stColorCombo(19, 14), new stColorCombo(20, 10), 
			new stColorCombo(6, 14), new stColorCombo(3, 16), 

			new stColorCombo(9, 15)  
		}), 
		
		//#8
		new stColorTheme(8, new stColorCombo[] { 
			
			new stColorCombo(0, 10), new stColorCombo(11, 0),
			new stColorCombo(16, 9), new stColorCombo(6, 0), 

			new stColorCombo(0, 15), new stColorCombo(11, 15),
			new stColorCombo(2, 19), new stColorCombo(6, 10),

			new stColorCombo(0, 6), new stColorCombo(13, 10),
			new stColorCombo(2, 6), new stColorCombo(6, 2), 

			new stColorCombo(10, 0), new stColorCombo(15, 0),
			new stColorCombo(3, 0), new stColorCombo(6, 9), 

			new stColorCombo(10, 15), new stColorCombo(15, 10), 
			new stColorCombo(4, 0), new stColorCombo(9, 0), 

			new stColorCombo(10, 16), new stColorCombo(15, 4), 
			new stColorCombo(4, 5), new stColorCombo(9, 15), 

			new stColorCombo(10, 20), new stColorCombo(15, 9), 
			new stColorCombo(5, 10), new stColorCombo(9, 6), 

			new stColorCombo(10, 5), new stColorCombo(16, 0), 
			new stColorCombo(5, 14), new stColorCombo(10, 6),
			new stColorCombo(16, 10), new stColorCombo(5, 7)
			
		}), 
		
		//#9
		new stColorTheme(9, new stColorCombo[] { 
			new stColorCombo(0, 15), new stColorCombo(15, 0),
			new stColorCombo(19, 0), new stColorCombo(5, 0),

			new stColorCombo(0, 1), new stColorCombo(15, 1), 
			new stColorCombo(1, 0), new stColorCombo(5, 7), 

			new stColorCombo(0, 6), new stColorCombo(16, 0), 
			new stColorCombo(1, 15), new stColorCombo(20, 0),

			new stColorCombo(5, 8), new stColorCombo(0, 8),
			new stColorCombo(16, 1), new stColorCombo(21, 0),

			new stColorCombo(6, 0)  
		}), 
		
		//#15
		new stColorTheme(15, new stColorCombo[] { 
			new stColorCombo(0, 10), new stColorCombo(10, 0),
			new stColorCombo(18, 0), new stColorCombo(3, 7),

			new stColorCombo(8, 9), new stColorCombo(0, 17), 
			new stColorCombo(11, 0), new stColorCombo(1, 0),

			new stColorCombo(7, 11), new stColorCombo(9, 8), 
			new stColorCombo(0, 18), new stColorCombo(12, 0), 

			new stColorCombo(1, 2), new stColorCombo(7, 3), 
			new stColorCombo(0, 1), new stColorCombo(14, 0), 

			new stColorCombo(2, 1), new stColorCombo(8, 0), 
			new stColorCombo(0, 3), new stColorCombo(17, 0),

			new stColorCombo(2, 8), new stColorCombo(8, 2),
			new stColorCombo(0, 8), new stColorCombo(17, 7),

			new stColorCombo(3, 0), new stColorCombo(8, 4)  
		}), 
		
		//#19
		new stColorTheme(19, new stColorCombo[] { 
			new stColorCombo(0, 10), new stColorCombo(10, 0),
			new stColorCombo(14, 0), new stColorCombo(2, 1),

			new stColorCombo(7, 12), new stColorCombo(0, 11),
			new stColorCombo(10, 16), new stColorCombo(14, 16),

			new stColorCombo(2, 8), new stColorCombo(7, 16),
			new stColorCombo(0, 14), new stColorCombo(11, 0),

			new stColorCombo(14, 7), new stColorCombo(3, 0), 
			new stColorCombo(7, 4), new stColorCombo(0, 17),

			new stColorCombo(12, 0), new stColorCombo(17, 0),
			new stColorCombo(3, 16), new stColorCombo(7, 3),

			new stColorCombo(0, 18), new stColorCombo(12, 14),
			new stColorCombo(18, 0), new stColorCombo(4, 0),

			new stColorCombo(8, 0), new stColorCombo(0, 1), 
			new stColorCombo(12, 16), new stColorCombo(1, 0),

			new stColorCombo(4, 16), new stColorCombo(8, 10),
			new stColorCombo(0, 8), new stColorCombo(12, 7),
			new stColorCombo(1, 2), new stColorCombo(7, 0)  
		}), 
		
		
		//#20
		new stColorTheme(20, new stColorCombo[] { 
			new stColorCombo(0, 10), new stColorCombo(10, 0),
			new stColorCombo(18, 0), new stColorCombo(7, 0),

			new stColorCombo(0, 11), new stColorCombo(10, 16),
			new stColorCombo(18, 16), new stColorCombo(7, 12),

			new stColorCombo(0, 14), new stColorCombo(12, 0),
			new stColorCombo(1, 0), new stColorCombo(7, 14),

			new stColorCombo(0, 17), new stColorCombo(12, 16), 
			new stColorCombo(1, 10), new stColorCombo(7, 16),

			new stColorCombo(0, 18), new stColorCombo(12, 7),
			new stColorCombo(1, 14), new stColorCombo(7, 3),

			new stColorCombo(0, 1), new stColorCombo(14, 0), 
			new stColorCombo(3, 0), new stColorCombo(8, 0),

			new stColorCombo(0, 3), new stColorCombo(14, 16),
			new stColorCombo(3, 16), new stColorCombo(0, 8),
			new stColorCombo(14, 7), new stColorCombo(3, 7)  
		})
		

		
		
		
	};
	

	//SET MATERIAL COLORS

	public UnityEngine.Color [] pColors; //MY SWATCH COLORS
	/// <summary>
	/// Swatch materials, indexed by the swatch numbers in cCOLOR_THEME. mGetMaterialsIntoInspector
	/// fills one per entry of pColors from Resources.
	/// </summary>
	public UnityEngine.Material [] pMaterials; //MY SWATCH MATERIALS

	/// <summary>
	/// Order in which mGenerateTheme visits themes. Each value is a position in cCOLOR_THEME
	/// (0..9), and positions repeat: 0, 4, 5 and 7 each appear twice. With 14 entries, the 15th
	/// call returns to the first.
	/// </summary>
	public readonly int [] cTHEME_PLATFORM_INDEX = {
		//RAINBOW
		0, 1, 2, 
		
		//DARK BACKGROUND
		4, 
		
		//OTHER COLOR PALLETES "A"
		3, 6, 5, 7, 
		
		//WHITE BACKGROUND
		0, 8, 
		
		//OTHER COLOR PALLETES "B"
		4, 9, 5, 
		
		//OTHER COLOR PALLETES "C"
		7
	};




	//SAVE MATERIALS INTO THE INSPECTOR
	void mGetMaterialsIntoInspector()
	{
	 
		// Loads Materials/matColor_00, matColor_01 and so on from Resources, zero-padding numbers
		// below 10. pMaterials must already hold at least pColors.Length slots.
		for (int i = 0; i < pColors.Length; i++)
		{ 
			string lMaterialName = "Materials/matColor_" + 	(i < 10?"0"+i.ToString():i.ToString());
			pMaterials[i] = (Resources.Load(lMaterialName) as Material); 
		}
	}
	
	//UPDATE THE MATERIAL COLORS
	void mApplyColorToMaterial()
	{
		 
			// Copies each swatch color onto the material at the same index, so pColors and
			// pMaterials line up one to one.
			for (int i = 0; i < pColors.Length; i++)
			{ 
				pMaterials[i].color = pColors[i];
			}
 
	}


	//GENERATE RANDOM THEME
	public void mGenerateTheme()
	{
		 
		//GET THEME 
		pIndex++;
		// Example: after the 14th entry pIndex is 13. Incrementing gives 14, which equals the
		// length, so it wraps to 0.
		if (pIndex >= cTHEME_PLATFORM_INDEX.Length)
		{
			pIndex = 0;
		}
		pTheme.pIndex = cTHEME_PLATFORM_INDEX[pIndex];
		pTheme.pBGColor = cCOLOR_THEME[pTheme.pIndex].pBGColor;

		//CREATE TEMP LIST
		List<int> lList = new List<int>();

		// Candidate positions 0..n-1 of the chosen table, removed as they are drawn so no position
		// repeats.
		for (int i = 0; i <  cCOLOR_THEME[pTheme.pIndex].pColorTable.Length; i++)
		{
			lList.Add(i);
		}

		// Reseeds UnityEngine.Random's shared state from the clock's tick count truncated to int,
		// so other code drawing from UnityEngine.Random continues from this seed.
		UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);

		//GENERATE RANDOM THEME BASED ON THE CHOSEN PALLETTE
		for (int i = 0; i < pTheme.pColors.Length; i++)
		{
			// Range with int arguments excludes the upper bound, so lIndex is a valid list index.
			// Each removal leaves one fewer candidate, over 17 passes in all.
			int lIndex= UnityEngine.Random.Range(0, lList.Count);
			pTheme.pColors[i] = lList[lIndex];
			lList.RemoveAt(lIndex);
		}


	}

	//RETURN A BACKGROUND MATERIAL
	public UnityEngine.Material mGetMaterialBackground()
	{
		// Reads the background swatch from the table entry directly; pTheme.pBGColor holds the
		// same value.
		int lPaletteIndex = cCOLOR_THEME[pTheme.pIndex].pBGColor;
			return pMaterials [lPaletteIndex];
	}

	//RETURN A COLORED ITEM MATERIAL
	public UnityEngine.Material mGetMaterialItem(int aColorID)
	{
		// The color ID selects a table position through pTheme.pColors. The entry's pA is used
		// unless it is 0, in which case pB is used; for example, pair (0, 3) yields material 3 and
		// (10, 0) yields 10.
		int lColorChoice = pTheme.pColors[aColorID];

		int lPaletteIndex = cCOLOR_THEME[pTheme.pIndex].pColorTable[lColorChoice].pA;
		int lPaletteIndexB = cCOLOR_THEME[pTheme.pIndex].pColorTable[lColorChoice].pB;
		if (lPaletteIndex != 0)
			return pMaterials [lPaletteIndex];
		else
			return pMaterials [lPaletteIndexB];
	}

	//GET MATERIAL COLOR A 
	public UnityEngine.Material mGetMaterialColorA(int aColorID)
	{
		// Out-of-range IDs are logged and return swatch 0. An in-range ID whose pA is past the end
		// of pMaterials also returns swatch 0.
		if (aColorID < pTheme.pColors.Length)
		{
			int lColorChoice = pTheme.pColors[aColorID];
			int lPaletteIndex = cCOLOR_THEME[pTheme.pIndex].pColorTable[lColorChoice].pA;
			if (lPaletteIndex  < pMaterials.Length)
				return pMaterials [lPaletteIndex];
			else
				return pMaterials [0]; 
		}
		Debug.Log("Invalid ColorID: " + aColorID);
		return pMaterials [0]; 
		     
	}
	//GET MATERIAL COLOR B 
	public UnityEngine.Material mGetMaterialColorB(int aColorID)
	{
		// Same lookup as mGetMaterialColorA but using pB, with the same fallback for a swatch
		// index past pMaterials. It reads pTheme.pColors[aColorID] directly, so aColorID must be
		// 0..16.
		int lColorChoice = pTheme.pColors[aColorID];
		int lPaletteIndex = cCOLOR_THEME[pTheme.pIndex].pColorTable[lColorChoice].pB;
		if (lPaletteIndex  < pMaterials.Length)
			return pMaterials [lPaletteIndex];
		else
			return pMaterials [0];   
	}

	// Use this for initialization
	void Awake () {
		// Exposes this component through clGameRefs for other objects once this Awake has run.
		clGameRefs.pColorPalette = this;
		pIndex = -1;
		pTheme.pIndex = 0;
		// One slot per color ID; mGenerateTheme fills all 17 in place.
		pTheme.pColors = new int[cTHEME_COLORS_NUM]; //17 COLORS PER THEME AS PER THE ARRAY ABOVE ^^^ :)
		 
	}
	
	void Start () {
		 
	}
}
