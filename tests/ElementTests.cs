// The 43 playfield element types: each created through clAssetManager as clSceneManager places a pattern
// entry, in a race started from the main menu, then run frame by frame. Checks are "part:value:seconds:expected"
// (value x/y = local position, a = local z angle, cx/cy = first point of the part's polygon collider; seconds
// count from the element's first moving frame). Path followers run on the host's placeholder arch from
// (-2.5, 0) over (0, 1) to (2.5, 0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ElementTests
{
	const int cPLATFORM = clGameDefs.cGAME_ELEMENT_PLATFORM, cITEM = clGameDefs.cGAME_ELEMENT_ITEM, cHAZARD = clGameDefs.cGAME_ELEMENT_HAZARD;
	const int cENEMY = clGameDefs.cGAME_ELEMENT_ENEMY, cPROP = clGameDefs.cGAME_ELEMENT_PROP;

	static clMainCamera sCamera { get { return clGameRefs.pMainCamera.pScript; } }
	static float sCameraY { get { return clGameRefs.pMainCamera.pTransform.position.y; } }

	// Boots, starts a race, and stops the camera (the game's own call at game over), so the player waits
	// at the start of the path while the race runs.
	static void mRace()
	{
		Play.Boot();
		Play.Run("tap NTF_BTN_PLAY", "wait 2.5");
		sCamera.mSetCtrlToIdle();
		Assert.True(clGameData.pGame.pRunning);
	}

	// As clSceneManager.mGenerateScene: a platform first starts a new colour theme.
	static GameObject mCreate(int aType, string aName, char aBehavior, Vector3 aAt, float aDistActive = 0f, int aColors = 2)
	{
		int wID = aName[aName.Length - 1] - 'A';
		clAssetManager wAssets = clGameRefs.pAssetManager;
		if (aType == cPLATFORM) clGameRefs.pColorPalette.mGenerateTheme();
		GameObject wObject = wAssets.mCreateAsset(aType, wID);
		if (aType == cPLATFORM) wAssets.mSetAssetDefaults(aType, wID, aAt, (clMonoBase.enColors)aColors);
		else wAssets.mSetAssetDefaults(aType, wID, aAt, 0f, (clMonoBase.enBehavior)(aBehavior - 'A' + 1),
			new clMonoBase.stSettings { pDistActive = aDistActive }, (clMonoBase.enColors)aColors);
		Assert.True(wObject.activeSelf);
		return wObject;
	}

	// Creates the element 4 above the player (at x aX); one that can wait (aWakes) goes just beyond its distance of 1
	// above the view, must stay still there, and wakes once the camera brings it within that distance.
	static GameObject mPlace(int aType, string aName, char aBehavior, bool aWakes, float aX = 0f)
	{
		if (!aWakes) return mCreate(aType, aName, aBehavior, new Vector3(aX, 4f, 0f));
		float wHalfView = sCamera.pAperture.pTop / 2f;
		GameObject wObject = mCreate(aType, aName, aBehavior, new Vector3(0f, sCameraY + wHalfView + 1.3f, 0f), 1f);
		string wRest = mPose(wObject);
		Program.Steps(30);
		Assert.Equal(wRest, mPose(wObject));
		sCamera.mSetCtrlToMove();
		for (int i = 0; i < 60 && mPose(wObject) == wRest; i++) Program.Steps(1);
		sCamera.mSetCtrlToIdle();
		float wGap = wObject.transform.position.y - (sCameraY + wHalfView);
		Assert.True(wGap <= 1f && wGap > 0.85f, aName + " woke at " + wGap);
		return wObject;
	}

	static string mPose(GameObject aObject)
	{
		return string.Join(";", aObject.GetComponentsInChildren<Transform>(true).Select(t =>
			t.localPosition.x.ToString("R") + "," + t.localPosition.y.ToString("R") + "," + t.localRotation.z.ToString("R") + "," + t.localRotation.w.ToString("R")));
	}

	// Runs to each check's time (aDone frames have run already) and compares.
	static void mCheck(GameObject aObject, string aChecks, int aDone)
	{
		foreach (string wCheck in aChecks.Split(' '))
		{
			string[] w = wCheck.Split(':');
			int wAt = (int)Math.Round(float.Parse(w[2], CultureInfo.InvariantCulture) * 60f);
			Program.Steps(wAt - aDone);
			aDone = wAt;
			Transform wPart = aObject.GetComponentsInChildren<Transform>(true).First(t => t.name == w[0]);
			float wValue = w[1] == "x" ? wPart.localPosition.x : w[1] == "y" ? wPart.localPosition.y
				: w[1] == "a" ? wPart.localRotation.eulerAngles.z : w[1] == "cx" ? wPart.GetComponent<PolygonCollider2D>().GetPath(0)[0].x : wPart.GetComponent<PolygonCollider2D>().GetPath(0)[0].y;
			float wExpected = float.Parse(w[3], CultureInfo.InvariantCulture);
			float wError = w[1] == "a" ? Mathf.DeltaAngle(wValue, wExpected) : wValue - wExpected;
			Assert.True(Math.Abs(wError) < (w[1] == "a" ? 1.5f : 0.06f), aObject.name + " " + wCheck + ": " + wValue);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	static GameObject mRun(int aType, string aName, char aBehavior, string aChecks, bool aWakes, float aX = 0f)
	{
		mRace();
		GameObject wObject = mPlace(aType, aName, aBehavior, aWakes, aX);
		mCheck(wObject, aChecks, aWakes ? 1 : 0);
		return wObject;
	}

	// Moves the element so that its first live trigger sits on the player; the next frame's trigger pass
	// ends the race (hazard, enemy) or collects the item, whose part comes back when its copy is reused.
	static void mTouch(GameObject aObject, bool aItem)
	{
		Collider2D wHit = aObject.GetComponentsInChildren<Collider2D>().First(c => c.enabled);
		Vector2 wCentre = wHit.offset;
		PolygonCollider2D wPolygon = wHit as PolygonCollider2D;
		if (wPolygon != null) wCentre = wPolygon.GetPath(0).Aggregate(Vector2.zero, (s, p) => s + p) / wPolygon.GetPath(0).Length;
		aObject.transform.position += clGameRefs.pPlayer.pTransform.position - wHit.transform.TransformPoint(wCentre);
		Program.Steps(1);
		Assert.Equal(aItem, clGameData.pGame.pRunning);
		Assert.Equal(aItem ? 1 : 0, clGameData.pProperties.pTokens);
		if (aItem)
		{
			// collected: its part is off until the pooled copy is placed again
			Assert.False(wHit.gameObject.activeSelf);
			aObject.SetActive(false);
			Assert.Same(aObject, mCreate(cITEM, aObject.name, 'A', new Vector3(0f, 4f, 0f)));
			Assert.True(wHit.gameObject.activeSelf);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData("Hazard_A", 'A', "Mesh:x:0.75:2")]
	[InlineData("Hazard_B", 'A', "Mesh:a:0.25:-45")]
	[InlineData("Hazard_C", 'A', "Mesh:a:0.2:90")]
	[InlineData("Hazard_D", 'A', "Mesh:x:0.5:1.2")]
	[InlineData("Hazard_E", 'C', "Mesh:y:0.5:2")]
	[InlineData("Hazard_F", 'E', "Mesh0:x:0.4:0 Mesh0:x:1.2:1.5")]
	[InlineData("Hazard_G", 'A', "Mesh:cx:0.9:0.5 Mesh:cx:1.5:2.5")]
	[InlineData("Hazard_H", 'C', "Mesh:a:0.25:-106.67 Mesh:x:1.5:2")]
	[InlineData("Hazard_I", 'C', "Mesh:cy:0.4:1.8")]
	[InlineData("Hazard_J", 'B', "Mesh:cx:0.2:2")]
	[InlineData("Hazard_K", 'A', "Pivot:a:2:-90")]
	[InlineData("Hazard_L", 'A', "Mesh:x:0.5:0 Mesh:y:0.5:1.5")]
	[InlineData("Hazard_M", 'C', "Big:a:0.4:-90 Small:a:0.4:-45")]
	[InlineData("Hazard_N", 'A', "Door1:x:0.4:0.57 Door1:x:1.15:2.25")]
	public void Hazards_move_as_their_behaviour_says_and_end_the_race_on_contact(string aName, char aBehavior, string aChecks)
	{
		mTouch(mRun(cHAZARD, aName, aBehavior, aChecks, false), false);
	}

	[Theory]
	[InlineData("Enemy_A", 'A', "Mesh0:x:1.5:2.5 Mesh1:x:1.5:2.5")]
	[InlineData("Enemy_B", 'E', "Mesh0:x:1.75:0 Mesh0:x:3.6:100")]
	[InlineData("Enemy_C", 'A', "Mesh0:a:0.25:-90 Mesh0:x:1.5:0")]
	[InlineData("Enemy_D", 'B', "Mesh0:x:2:0")]
	[InlineData("Enemy_E", 'A', "Mesh0:x:1.5:2.5")]
	[InlineData("Enemy_F", 'A', "Mesh0:x:2:2.5")]
	[InlineData("Enemy_G", 'A', "Mesh0:x:0.6:-2 Mesh1:x:0.6:2")]
	[InlineData("Enemy_H", 'A', "Mesh0:y:0.43:2.37 Mesh1:a:1.5:180")]
	[InlineData("Enemy_I", 'A', "Mesh1:x:0.5:2")]
	public void Enemies_wake_at_their_distance_follow_their_moves_and_end_the_race_on_contact(string aName, char aBehavior, string aChecks)
	{
		mTouch(mRun(cENEMY, aName, aBehavior, aChecks, true), false);
	}

	[Theory]
	[InlineData("Item_A", 'A', "Mesh0:x:0.75:1 Mesh0:a:0.75:180")]
	[InlineData("Item_B", 'A', "Mesh0:x:1.6667:0")]
	[InlineData("Item_C", 'D', "Mesh0:x:3.3333:2.5")]
	[InlineData("Item_D", 'B', "Mesh0:x:2:2.5 Mesh0:x:4:-2.5")]
	public void Items_move_as_their_behaviour_says_and_give_a_token_on_contact(string aName, char aBehavior, string aChecks)
	{
		mTouch(mRun(cITEM, aName, aBehavior, aChecks, aName != "Item_A"), true);
	}

	[Theory]
	[InlineData("Prop_A", 'A', "Mesh:a:0.25:-45")]
	[InlineData("Prop_B", 'B', "Mesh:a:0.25:45")]
	[InlineData("Prop_C", 'A', "Mesh:a:0.5:-45")]
	[InlineData("Prop_D", 'C', "Mesh:x:0.75:2")]
	[InlineData("Prop_E", 'B', "Mesh:a:0.5:45")]
	[InlineData("Prop_F", 'A', "Mesh:a:0.5:-45")]
	[InlineData("Prop_G", 'B', "Mesh:a:0.5:45")]
	[InlineData("Prop_H", 'A', "Mesh:a:0.5:-45")]
	[InlineData("Prop_I", 'B', "Mesh:a:0.5:45")]
	[InlineData("Prop_J", 'A', "Mesh:a:0.4:-90")]
	public void Props_turn_or_slide_as_their_behaviour_says(string aName, char aBehavior, string aChecks)
	{
		mRun(cPROP, aName, aBehavior, aChecks, false);
	}

	// The race's own first platform is at the bottom; a new one takes the front (z 1.1), pushes that one
	// back to 1.0, takes the new theme's background and hides once its top is far below the view.
	[Theory]
	[InlineData("Platform_A")]
	[InlineData("Platform_B")]
	[InlineData("Platform_C")]
	[InlineData("Platform_D")]
	[InlineData("Platform_E")]
	[InlineData("Platform_F")]
	public void Platforms_take_the_front_and_the_new_theme_background_and_hide_far_below(string aName)
	{
		mRace();
		Transform wFirst = EngineHost.SceneObjects.First(o => o.activeInHierarchy && o.GetComponent<clPlatform>() != null).transform;
		Material wFirstBackground = wFirst.gameObject.GetComponentInChildren<Renderer>().sharedMaterials[0];
		GameObject wPlatform = mCreate(cPLATFORM, aName, 'A', new Vector3(0f, 4f, 0f));
		Material wBackground = wPlatform.GetComponentInChildren<Renderer>().sharedMaterials[0];
		Assert.Equal(1.1f, wPlatform.transform.position.z);
		Assert.Equal(1.0f, wFirst.position.z);
		Assert.Same(clGameRefs.pColorPalette.mGetMaterialBackground(), wBackground);
		Assert.NotSame(wFirstBackground, wBackground);
		Program.Steps(5);
		Assert.True(wPlatform.activeSelf);
		wPlatform.transform.position = new Vector3(0f, sCameraY - sCamera.pAperture.pBottom / 2f - 30.1f, 1.1f);
		Program.Steps(1);
		Assert.False(wPlatform.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Each platform walks on to the next theme; the hazards and props placed after it take colours A and B
	// from that theme (hazard A: slots 0, 1; props: slot 1 = A, slot 0 = B), items B and C its item colour.
	[Fact]
	public void Each_platform_starts_a_new_theme_that_colours_the_elements_after_it()
	{
		mRace();
		clColorPalette wPalette = clGameRefs.pColorPalette;
		for (int i = 1; i <= 3; i++)
		{
			GameObject wPlatform = mCreate(cPLATFORM, "Platform_" + (char)('A' + i), 'A', new Vector3(0f, 3f + i, 0f));
			int wTheme = wPalette.cTHEME_PLATFORM_INDEX[i];
			Assert.Same(wPalette.pMaterials[clColorPalette.cCOLOR_THEME[wTheme].pBGColor], wPlatform.GetComponentInChildren<Renderer>().sharedMaterials[0]);
			Material[] wHazard = mCreate(cHAZARD, "Hazard_A", 'A', new Vector3(0f, 4f, 0f), 0f, 5).GetComponentInChildren<Renderer>().sharedMaterials;
			Material[] wProp = mCreate(cPROP, "Prop_A", 'A', new Vector3(0f, 4f, 0f), 0f, 5).GetComponentInChildren<Renderer>().sharedMaterials;
			Assert.Same(wPalette.mGetMaterialColorA(5), wHazard[0]);
			Assert.Same(wPalette.mGetMaterialColorB(5), wHazard[1]);
			Assert.Same(wPalette.mGetMaterialColorA(5), wProp[1]);
			Assert.Same(wPalette.mGetMaterialColorB(5), wProp[0]);
			Assert.Contains(wHazard[0], wPalette.pMaterials);
			foreach (string wItem in new[] { "Item_B", "Item_C" })
				Assert.Same(wPalette.mGetMaterialItem(5), mCreate(cITEM, wItem, 'A', new Vector3(0f, 4f, 0f), 0f, 5).GetComponentInChildren<Renderer>().sharedMaterials[0]);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	// The shared move and turn rules over several legs: ping-pong turns around at once without a delay;
	// with one it pauses for that delay and the next leg starts at once (Hazard_D, Hazard_C, Prop_D);
	// a step turn jumps back to its start angle after the pause (Hazard_C 0.9 s); Hazard_K turns in 30° steps
	// with pauses, C from 90 down and D from -90 up; Prop_J's step eases CW to -90, CCW to 90, the next one
	// right after its pause; the clock's hands add up their steps, one pause apart; a belt placed at x 1 wraps
	// each segment one gap behind its neighbour; chains leave one after another,
	// after a start delay if they have one, and park at x 100 after one pass; a ping-pong chain (Enemy_B J)
	// runs each piece out and back without parking.
	[Theory]
	[InlineData(cHAZARD, "Hazard_A", 'A', "Mesh:x:0.75:2 Mesh:x:1.5:-2 Mesh:x:2.25:2")]
	[InlineData(cHAZARD, "Hazard_D", 'A', "Mesh:x:0.5:1.2 Mesh:x:1.3:-1.2 Mesh:x:2.1:1.2")]
	[InlineData(cHAZARD, "Hazard_E", 'C', "Mesh:y:0.5:2 Mesh:y:1:0 Mesh:y:1.5:2")]
	[InlineData(cHAZARD, "Hazard_I", 'D', "Pivot:a:2:90 Pivot:a:4:-90")]
	[InlineData(cHAZARD, "Hazard_C", 'C', "Mesh:a:0.3:45 Mesh:a:1:0 Mesh:a:1.55:45")]
	[InlineData(cHAZARD, "Hazard_C", 'A', "Mesh:a:0.4:0 Mesh:a:0.85:0 Mesh:a:0.95:166.7 Mesh:a:1.35:0")]
	[InlineData(cHAZARD, "Hazard_K", 'C', "Pivot:a:0.6:60 Pivot:a:1.1:30")]
	[InlineData(cHAZARD, "Hazard_K", 'D', "Pivot:a:1.1:-60 Pivot:a:1.6:-30")]
	[InlineData(cHAZARD, "Hazard_M", 'C', "Big:a:0.9:-180 Small:a:0.9:-90 Big:a:1.35:-270 Small:a:1.35:-135")]
	[InlineData(cHAZARD, "Hazard_F", 'B', "Mesh0:x:3.5:15.49 Mesh1:x:5:15.505", 1f)]
	[InlineData(cPROP, "Prop_J", 'A', "Mesh:a:0.4:-90 Mesh:a:0.85:-40.5 Mesh:a:1.3:-90")]
	[InlineData(cPROP, "Prop_J", 'B', "Mesh:a:0.4:90 Mesh:a:1.3:90")]
	[InlineData(cPROP, "Prop_D", 'C', "Mesh:x:0.75:2 Mesh:x:1.75:-2 Mesh:x:2.7:2")]
	[InlineData(cPROP, "Prop_D", 'D', "Mesh:x:0.75:-2 Mesh:x:1.75:2")]
	[InlineData(cENEMY, "Enemy_A", 'A', "Mesh0:x:1.5:2.5 Mesh0:x:3:-2.5 Mesh1:x:3:-2.5")]
	[InlineData(cENEMY, "Enemy_B", 'A', "Mesh3:x:0.7:-2.5 Mesh0:x:4.6:100")]
	[InlineData(cENEMY, "Enemy_B", 'P', "Mesh0:x:2.4:-2.5 Mesh0:x:4.6:100")]
	[InlineData(cENEMY, "Enemy_B", 'J', "Mesh0:x:4:2.5 Mesh3:x:4.6:2.5 Mesh0:x:8:-2.5")]
	public void Shared_move_and_turn_rules_hold_over_several_legs(int aType, string aName, char aBehavior, string aChecks, float aX = 0f)
	{
		mRun(aType, aName, aBehavior, aChecks, false, aX);
	}

	// Holding the finger through the Easy, a Medium and all three Hard patterns with the hazards' and enemies'
	// triggers off (the player made immune through the game's own objects): each pattern starts at the last
	// platform's height plus its anchor (Platform_A 27, B/C 28, D-F 29), the line never bending back down,
	// without an error.
	[Fact]
	public void A_race_runs_through_all_three_difficulties_each_pattern_raised_by_the_platform_anchor()
	{
		Play.Boot();
		Play.Run("tap NTF_BTN_PLAY", "wait 2", "hold");
		List<float> wOffsets = new List<float> { 0f };
		for (int i = 0; i < 6000 && clGameRefs.pPlayer.pTransform.position.y < 175f; i++)
		{
			foreach (GameObject wObject in EngineHost.SceneObjects.Where(o => o.tag == "Hazard" || o.tag == "Enemy"))
				wObject.GetComponent<Collider2D>().enabled = false;
			Program.Steps(1);
			float wOffset = clGameRefs.pPatternManager.pOffset.y;
			if (wOffset == wOffsets[wOffsets.Count - 1]) continue;
			wOffsets.Add(wOffset);
			Dreamteck.Splines.SplineComputer wLine = clGameRefs.pPathManager.pComputer;
			for (int k = 1; k <= 400; k++)
				Assert.True(wLine.EvaluatePosition(k / 400.0).y >= wLine.EvaluatePosition((k - 1) / 400.0).y, "the line bends back at " + wOffset);
		}
		Assert.True(clGameData.pGame.pRunning);
		Assert.Equal(new float[] { 0f, 27f, 55f, 84f, 113f, 142f }, wOffsets.Take(6));
		Assert.True(clGameData.pProperties.pScore >= 30, "score " + clGameData.pProperties.pScore);
		Assert.Empty(EngineHost.Exceptions);
	}

	// As clPatternManager loads it: every kind's every type appears; each pattern has a 12-node path and is
	// led by a platform, its elements in height order, their colours within a theme.
	[Fact]
	public void The_shipped_patterns_hold_all_43_element_types()
	{
		TextAsset wFile = Resources.Load(clPatternDefs.cPATH_FILE_LOAD) as TextAsset;
		clPatternDefs wDefs = (clPatternDefs)new BinaryFormatter().Deserialize(new MemoryStream(wFile.bytes));
		HashSet<string> wTypes = new HashSet<string>();
		Assert.Equal(3, wDefs.pNormal.Length);
		foreach (clPatternBase.stPattern wDifficulty in wDefs.pNormal)
		{
			Assert.NotEmpty(wDifficulty.pPattern);
			foreach (clPatternBase.stPatternEntry wPattern in wDifficulty.pPattern)
			{
				Assert.Equal(12, wPattern.pPath.Length);
				Assert.Equal(cPLATFORM, wPattern.pElement[0].pType);
				Assert.Equal(wPattern.pElement.OrderBy(e => e.pPosition.pY).Select(e => e.pPosition.pY), wPattern.pElement.Select(e => e.pPosition.pY));
				foreach (clPatternBase.stElementEntry wEntry in wPattern.pElement)
				{
					wTypes.Add(wEntry.pType + ":" + wEntry.pID);
					// 17 colours a theme; Enemy_H also takes the next one
					Assert.InRange(wEntry.pColors, 0, wEntry.pType == cENEMY && wEntry.pID == clEnemyDefs.cENEMY_H ? 15 : 16);
				}
			}
		}
		int[][] wKinds = { new[] { cPLATFORM, 6 }, new[] { cITEM, 4 }, new[] { cHAZARD, 14 }, new[] { cENEMY, 9 }, new[] { cPROP, 10 } };
		HashSet<string> wAll = new HashSet<string>(wKinds.SelectMany(k => Enumerable.Range(0, k[1]).Select(i => k[0] + ":" + i)));
		Assert.Equal(43, wAll.Count);
		Assert.Equal(wAll, wTypes);
	}
}
