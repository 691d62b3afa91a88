// The 43 playfield element prefabs (platforms, items, hazards, enemies, props) in their plainest form:
// the element script with the inspector fields it uses, "Colliders" and "Meshes" children, blank
// meshes and materials, and 2D triggers tagged Hazard / Enemy / Item on the parts that move.
using System;
using System.Reflection;
using UnityEngine;
using Dreamteck.Splines;

public static class ElementPrefabs
{
	static Material pBlank;

	// Single-mesh hazards: part size (y 0 = circle of diameter x); F, G, I, J, K, M, N are built apart.
	static readonly Vector2[] cHAZARD_SIZE =
	{
		new Vector2(0.8f, 0.8f), new Vector2(2f, 0.3f), new Vector2(2f, 0.3f), new Vector2(0.8f, 0.8f), new Vector2(0.8f, 0.8f),
		Vector2.zero, Vector2.zero, new Vector2(0.8f, 0.8f), Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.8f, 0f)
	};

	// Widths of Hazard_F's eight belt segments (clHazard_F.cMESH_SIZE) and the gap between them.
	static readonly float[] cBELT = { 1.75f, 1.28f, 1.28f, 0.7f, 1.75f, 0.7f, 1.28f, 1.75f };

	// Hazard_J's cross: the twelve vertices the script moves (arms of half length 1, half width 0.15);
	// the other nine are the inner corners.
	static readonly int[] cCROSS_INDEX = { 1, 0, 19, 17, 13, 14, 6, 5, 15, 20, 12, 11 };
	static readonly Vector2[] cCROSS_POINT =
	{
		new Vector2(-1f, 0.15f), new Vector2(-1f, 0f), new Vector2(-1f, -0.15f), new Vector2(1f, 0.15f), new Vector2(1f, 0f), new Vector2(1f, -0.15f),
		new Vector2(-0.15f, 1f), new Vector2(0f, 1f), new Vector2(0.15f, 1f), new Vector2(-0.15f, -1f), new Vector2(0f, -1f), new Vector2(0.15f, -1f)
	};

	public static void Register()
	{
		bool wBuilding = EngineHost.BuildingAssets;
		EngineHost.BuildingAssets = true;
		pBlank = new Material(Shader.Find("Unlit/Color"));
		for (int i = 0; i < clPlatformDefs.cTYPES_DEF.Length; i++) mPlatform(i);
		for (int i = 0; i < clHazardDefs.cTYPES_DEF.Length; i++) mHazard(i);
		for (int i = 0; i < clEnemyDefs.cTYPES_DEF.Length; i++) mEnemy(i);
		for (int i = 0; i < clItemDefs.cTYPES_DEF.Length; i++) mItem(i);
		for (int i = 0; i < clPropDefs.cTYPES_DEF.Length; i++) mProp(i);
		EngineHost.BuildingAssets = wBuilding;
	}

	// The prefab root named after its definition, registered under kind path + letter, with its script
	// ("cl" + name) and the "Colliders" and "Meshes" children.
	static clMonoBase mRoot(string aPath, clGameDefs.stElementDef aDef, out Transform aMeshes)
	{
		GameObject wRoot = new GameObject(aDef.pName);
		mChild(wRoot.transform, "Colliders", Vector3.zero);
		aMeshes = mChild(wRoot.transform, "Meshes", Vector3.zero);
		EngineHost.RegisterResource(aPath + aDef.pAssetPath, wRoot);
		return (clMonoBase)wRoot.AddComponent(typeof(clMonoBase).Assembly.GetType("cl" + aDef.pName));
	}

	static Transform mChild(Transform aParent, string aName, Vector3 aPosition)
	{
		Transform wChild = new GameObject(aName).transform;
		wChild.parent = aParent;
		wChild.localPosition = aPosition;
		return wChild;
	}

	// A visible part: a mesh (aVertices, or a quad of aSize), a renderer with two blank material slots
	// and, when tagged, a 2D trigger of its size (a box, or a circle when aSize.y is 0; a polygon
	// part gets its collider from mPolygon).
	static MeshRenderer mPart(Transform aParent, string aName, Vector3 aPosition, Vector2 aSize, string aTag, Vector3[] aVertices = null)
	{
		GameObject wPart = mChild(aParent, aName, aPosition).gameObject;
		float wX = aSize.x / 2f, wY = (aSize.y > 0f ? aSize.y : aSize.x) / 2f;
		Mesh wMesh = new Mesh();
		wMesh.vertices = aVertices ?? new Vector3[] { new Vector3(-wX, -wY, 0f), new Vector3(wX, -wY, 0f), new Vector3(wX, wY, 0f), new Vector3(-wX, wY, 0f) };
		wPart.AddComponent<MeshFilter>().sharedMesh = wMesh;
		MeshRenderer wRenderer = wPart.AddComponent<MeshRenderer>();
		wRenderer.sharedMaterials = new Material[] { pBlank, pBlank };
		if (aTag != null)
		{
			wPart.tag = aTag;
			if (aVertices == null && aSize.y > 0f)
			{
				BoxCollider2D wBox = wPart.AddComponent<BoxCollider2D>();
				wBox.size = aSize;
				wBox.isTrigger = true;
			}
			else if (aVertices == null)
			{
				CircleCollider2D wCircle = wPart.AddComponent<CircleCollider2D>();
				wCircle.radius = wX;
				wCircle.isTrigger = true;
			}
		}
		return wRenderer;
	}

	// A trigger polygon on a part, one path per index list, each point taken from the part's mesh.
	static PolygonCollider2D mPolygon(Renderer aPart, params int[][] aPaths)
	{
		Vector3[] wVertices = aPart.GetComponent<MeshFilter>().sharedMesh.vertices;
		PolygonCollider2D wPolygon = aPart.gameObject.AddComponent<PolygonCollider2D>();
		wPolygon.isTrigger = true;
		wPolygon.pathCount = aPaths.Length;
		for (int p = 0; p < aPaths.Length; p++)
		{
			Vector2[] wPath = new Vector2[aPaths[p].Length];
			for (int i = 0; i < wPath.Length; i++) wPath[i] = wVertices[aPaths[p][i]];
			wPolygon.SetPath(p, wPath);
		}
		return wPolygon;
	}

	// A round part on a horizontal row: index i of aCount, spaced 1 apart around 0.
	static MeshRenderer mRowPart(Transform aParent, int i, int aCount, float aSize, string aTag)
	{
		return mPart(aParent, "Mesh" + i, new Vector3(i - (aCount - 1) / 2f, 0f, 0f), new Vector2(aSize, 0f), aTag);
	}

	static void mPlatform(int aID)
	{
		Transform wMeshes;
		clPlatform wPlatform = (clPlatform)mRoot(clPlatformDefs.cASSET_PATH, clPlatformDefs.cTYPES_DEF[aID], out wMeshes);
		wPlatform.pRenderer = mPart(wMeshes, "Mesh", Vector3.zero, new Vector2(6f, 1f), null);
		wPlatform.pMeshFilter = wPlatform.pRenderer.GetComponent<MeshFilter>();
	}

	static void mHazard(int aID)
	{
		const string cTAG = "Hazard";
		Transform wMeshes;
		clHazard wHazard = (clHazard)mRoot(clHazardDefs.cASSET_PATH, clHazardDefs.cTYPES_DEF[aID], out wMeshes);
		Transform wPivot;
		switch (clHazardDefs.cTYPES_DEF[aID].pAssetPath)
		{
			case "F":
				float wX = 0f;
				mMeshes(wHazard, "pMeshes", cBELT.Length, i => {
					if (i > 0) wX += 1.5f + (cBELT[i - 1] + cBELT[i]) / 2f;
					return mPart(wMeshes, "Mesh" + i, new Vector3(wX, 0f, 0f), new Vector2(cBELT[i], 0.4f), cTAG);
				});
				break;
			case "G":
				clHazard_G wBar = (clHazard_G)wHazard;
				// right top, right middle, left middle, left top, right bottom, left bottom
				wHazard.pRenderer = mPart(wMeshes, "Mesh", Vector3.zero, Vector2.zero, cTAG, new Vector3[] {
					new Vector3(0.5f, 0.15f, 0f), new Vector3(0.5f, 0f, 0f), new Vector3(-0.5f, 0f, 0f),
					new Vector3(-0.5f, 0.15f, 0f), new Vector3(0.5f, -0.15f, 0f), new Vector3(-0.5f, -0.15f, 0f) });
				wBar.pMeshFilter = wHazard.pRenderer.GetComponent<MeshFilter>();
				wBar.pCollider = mPolygon(wHazard.pRenderer, new int[] { 0, 4, 5, 3 });
				wHazard.pMesh = wHazard.pRenderer.transform;
				break;
			case "I":
				clHazard_I wSpike = (clHazard_I)wHazard;
				wPivot = mChild(wMeshes, "Pivot", Vector3.zero);
				// right, bottom, top, left
				wHazard.pRenderer = mPart(wPivot, "Mesh", new Vector3(0f, -0.12f, 0f), Vector2.zero, cTAG, new Vector3[] {
					new Vector3(0.5f, 0f, 0f), new Vector3(0f, -0.1f, 0f), new Vector3(0f, 0.8f, 0f), new Vector3(-0.5f, 0f, 0f) });
				wSpike.pMeshFilter = wHazard.pRenderer.GetComponent<MeshFilter>();
				wSpike.pCollider = mPolygon(wHazard.pRenderer, new int[] { 2, 0, 3 });
				wSpike.pMeshTrans = wHazard.pRenderer.transform;
				wHazard.pMesh = wPivot;
				break;
			case "J":
				clHazard_J wCross = (clHazard_J)wHazard;
				Vector3[] wCorners = new Vector3[21];
				for (int i = 0; i < 21; i++) wCorners[i] = new Vector3((i & 1) == 0 ? 0.15f : -0.15f, (i & 2) == 0 ? 0.15f : -0.15f, 0f);
				for (int i = 0; i < cCROSS_INDEX.Length; i++) wCorners[cCROSS_INDEX[i]] = cCROSS_POINT[i];
				wHazard.pRenderer = mPart(wMeshes, "Mesh", Vector3.zero, Vector2.zero, cTAG, wCorners);
				wCross.pMeshFilter = wHazard.pRenderer.GetComponent<MeshFilter>();
				// horizontal bar (right top, right bottom, left bottom, left top), vertical bar
				wCross.pCollider = mPolygon(wHazard.pRenderer, new int[] { 17, 14, 19, 1 }, new int[] { 11, 20, 6, 15 });
				wHazard.pMesh = wHazard.pRenderer.transform;
				break;
			case "K":
				// a pole of length 2 turning about the root
				wHazard.pMesh = mChild(wMeshes, "Pivot", Vector3.zero);
				wHazard.pRenderer = mPart(wHazard.pMesh, "Mesh", new Vector3(1f, 0f, 0f), new Vector2(2f, 0.25f), cTAG);
				break;
			case "M":
				clHazard_M wClock = (clHazard_M)wHazard;
				clHazard_M.stPointers wHands = new clHazard_M.stPointers();
				wClock.pCircle = mPart(wMeshes, "Circle", Vector3.zero, new Vector2(0.6f, 0f), cTAG);
				wHands.pBig.pTransform = mChild(wMeshes, "Big", Vector3.zero);
				wHands.pBig.pRenderer = mPart(wHands.pBig.pTransform, "Mesh", new Vector3(0f, 0.6f, 0f), new Vector2(0.15f, 1.2f), cTAG);
				wHands.pSmall.pTransform = mChild(wMeshes, "Small", Vector3.zero);
				wHands.pSmall.pRenderer = mPart(wHands.pSmall.pTransform, "Mesh", new Vector3(0f, 0.4f, 0f), new Vector2(0.15f, 0.8f), cTAG);
				wClock.pPointers = wHands;
				break;
			case "N":
				mMeshes(wHazard, "pMeshes", 2, i => mPart(wMeshes, "Door" + i, new Vector3(i == 0 ? -0.57f : 0.57f, 0f, 0f), new Vector2(1f, 0.4f), cTAG));
				break;
			default:
				wHazard.pRenderer = mPart(wMeshes, "Mesh", Vector3.zero, cHAZARD_SIZE[aID], cTAG);
				wHazard.pMesh = wHazard.pRenderer.transform;
				break;
		}
	}

	static void mEnemy(int aID)
	{
		const string cTAG = "Enemy";
		const float cSIZE = 0.7f;
		Transform wMeshes;
		clEnemy wEnemy = (clEnemy)mRoot(clEnemyDefs.cASSET_PATH, clEnemyDefs.cTYPES_DEF[aID], out wMeshes);
		string wLetter = clEnemyDefs.cTYPES_DEF[aID].pAssetPath;
		// B to F follow one path on the root; D, E and F move a single mesh, the others a row of meshes
		if ("BCDEF".Contains(wLetter)) mFollower(wEnemy);
		int wCount = "DEF".Contains(wLetter) ? 1 : "BC".Contains(wLetter) ? 4 : 2;
		mMeshes(wEnemy, wCount == 1 ? "pMesh" : "pMeshes", wCount, i => mRowPart(wMeshes, i, wCount, cSIZE, cTAG));
		if (wLetter == "A")
		{
			// each piece follows its own path
			clEnemy_A wPair = (clEnemy_A)wEnemy;
			for (int i = 0; i < wCount; i++) wPair.pMeshes[i].pFollower = wPair.pMeshes[i].pRenderer.gameObject.AddComponent<SplineFollower>();
		}
	}

	static void mFollower(clMonoBase aScript)
	{
		aScript.GetType().GetField("pFollower").SetValue(aScript, aScript.gameObject.AddComponent<SplineFollower>());
	}

	// Fills the script's mesh field (one struct, or an array of aCount) with parts: each entry's pRenderer
	// and pTransform.
	static void mMeshes(clMonoBase aScript, string aField, int aCount, Func<int, MeshRenderer> aPart)
	{
		FieldInfo wField = aScript.GetType().GetField(aField);
		Type wType = wField.FieldType.IsArray ? wField.FieldType.GetElementType() : wField.FieldType;
		Array wMeshes = Array.CreateInstance(wType, aCount);
		for (int i = 0; i < aCount; i++)
		{
			MeshRenderer wPart = aPart(i);
			object wMesh = wMeshes.GetValue(i);
			wType.GetField("pRenderer").SetValue(wMesh, wPart);
			wType.GetField("pTransform").SetValue(wMesh, wPart.transform);
			wMeshes.SetValue(wMesh, i);
		}
		wField.SetValue(aScript, wField.FieldType.IsArray ? wMeshes : wMeshes.GetValue(0));
	}

	// Items: the Item trigger and clTriggerHit sit on each mesh, the object mDefaults switches back on.
	static void mItem(int aID)
	{
		const float cSIZE = 0.6f;
		Transform wMeshes;
		clItem wItem = (clItem)mRoot(clItemDefs.cASSET_PATH, clItemDefs.cTYPES_DEF[aID], out wMeshes);
		MeshRenderer wPart;
		switch (clItemDefs.cTYPES_DEF[aID].pAssetPath)
		{
			case "A":
				wPart = mItemPart(wMeshes, 0, 1, cSIZE);
				((clItem_A)wItem).pMesh = wPart.transform;
				((clItem_A)wItem).pRenderer = wPart;
				break;
			case "B":
			case "C":
				mFollower(wItem);
				mMeshes(wItem, "pMeshes", 4, i => mItemPart(wMeshes, i, 4, cSIZE));
				break;
			case "D":
				((clItem_D)wItem).pMesh = mItemPart(wMeshes, 0, 1, cSIZE).transform;
				((clItem_D)wItem).pFollower = wItem.gameObject.AddComponent<SplineFollower>();
				break;
		}
	}

	static MeshRenderer mItemPart(Transform aParent, int i, int aCount, float aSize)
	{
		MeshRenderer wPart = mRowPart(aParent, i, aCount, aSize, "Item");
		wPart.gameObject.AddComponent<clTriggerHit>();
		return wPart;
	}

	// Props are scenery: one untagged mesh, no collider.
	static void mProp(int aID)
	{
		Transform wMeshes;
		clProp wProp = (clProp)mRoot(clPropDefs.cASSET_PATH, clPropDefs.cTYPES_DEF[aID], out wMeshes);
		MeshRenderer wPart = mPart(wMeshes, "Mesh", Vector3.zero, new Vector2(0.8f, 0.8f), null);
		wProp.pMesh = new clProp.stMesh { pTransform = wPart.transform, pRenderer = wPart };
	}
}
