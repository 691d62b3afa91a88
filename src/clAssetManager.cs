/*
 * Pools game-element GameObjects in five lists, one per element type, so pieces can be reused
 * instead of loaded each time. Loading is spread over frames: mPerformCache fills one list per
 * call from that type's definition table. A shared cursor, pCurrent, holds the list, definitions
 * and index picked by the last call. mCreateAsset sets it by reusing an inactive object with a
 * matching name or instantiating a new one, and mSetAssetDefaults or mGetAssetGameObject then act
 * on that same entry, so they must follow mCreateAsset before any other call moves the cursor.
 * mReset deactivates every pooled object but keeps it in its list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class clAssetManager : MonoBehaviour {
	/// <summary>
	/// Number of loading steps, one per element type; mPerformCache compares its step counter with
	/// this value to decide when caching is done.
	/// </summary>
	public const int cLOAD_ASSET_STEP_COUNT = 5;
	/// <summary>
	/// Number of lists the culling pass in mDisableAssetList() cycles through; must match the
	/// cASSETLIST_ indices below.
	/// </summary>
	private const int cASSETLIST_TYPE_COUNT = 5;

	/// <summary>
	/// Rotation indices for the culling pass only. They are not the clGameDefs element codes that
	/// mGetListByType switches on: platform is 1 there and 0 here.
	/// </summary>
	private const int cASSETLIST_PLATFORMS = 0;
	private const int cASSETLIST_HAZARD = 1;
	private const int cASSETLIST_ENEMIES = 2;
	private const int cASSETLIST_ITEMS = 3;
	private const int cASSETLIST_PROPS = 4;

	#region STRUCTS
	/// <summary>
	/// Handles cached once per pooled object so later lookups skip Find and GetComponent.
	/// pColliders, pMeshes and pScript are null when the object has no child of that name or no
	/// clMonoBase.
	/// </summary>
	public struct stAsset {
		public GameObject pGameObject;
		public Transform pTransform;
		public Transform pColliders;
		public Transform pMeshes;
		public clMonoBase pScript;
	};

	/// <summary>
	/// Cursor for the element type last selected: its list, definition table, base resource path,
	/// and the entry the next mSetAssetDefaults or mGetAssetGameObject will use. pIndex -1 means no
	/// entry.
	/// </summary>
	public struct stCurrent {
		public int pIndex;
		public int pType;
		public string pAssetPath;
		public List<stAsset> pList;
		public clGameDefs.stElementDef[] pTypesDef;
	};

	#endregion STRUCTS

	#region VARIABLES
	private const bool cCACHE_ASSETS = true; 

	/// <summary>
	/// Shared by the methods below. mGetListByType and mGetAssetIndex overwrite it, so the entry
	/// chosen by one mCreateAsset call is only reachable until the next selection.
	/// </summary>
	private stCurrent pCurrent;
	/// <summary>
	/// Which list the next mDisableAssetList() call culls; wraps from 4 back to 0.
	/// </summary>
	private int pListIndex;
	/// <summary>
	/// Loading step counter advanced by mPerformCache; Start sets it to 0.
	/// </summary>
	private int pCacheIndex;

	private List<stAsset> pPlatforms = new List<stAsset>();
	private List<stAsset> pHazards = new List<stAsset>();
	private List<stAsset> pEnemies = new List<stAsset>();
	private List<stAsset> pItems = new List<stAsset>();
	private List<stAsset> pProps = new List<stAsset>();

	#endregion VARIABLES

	#region FUNCTIONS
	/// <summary>
	/// Puts the cursor into its empty state. With pList null every public accessor returns null or
	/// does nothing, and pType -1 makes the next mGetListByType call with a valid type select
	/// again.
	/// </summary>
	private void mResetCurrent() {
		this.pCurrent.pList = null;
		this.pCurrent.pType = -1;
		this.pCurrent.pTypesDef = null;
		this.pCurrent.pAssetPath = null;
		this.pCurrent.pIndex = -1;
	}

	/// <summary>
	/// Points the cursor at the list, definitions and base path of one element type. It does
	/// nothing when aType equals the current type, so pIndex survives repeated calls for the same
	/// type. A type with no case, such as cGAME_ELEMENT_PLAYER, clears the cursor so callers see a
	/// null list.
	/// </summary>
	private void mGetListByType(int aType) {
		if (this.pCurrent.pType != aType) {
			switch (aType) {
				case clGameDefs.cGAME_ELEMENT_PLATFORM:
					this.pCurrent.pList = this.pPlatforms;
					this.pCurrent.pType = clGameDefs.cGAME_ELEMENT_PLATFORM;
					this.pCurrent.pTypesDef = clPlatformDefs.cTYPES_DEF;
					this.pCurrent.pAssetPath = clPlatformDefs.cASSET_PATH;
					break;

				case clGameDefs.cGAME_ELEMENT_HAZARD:
					this.pCurrent.pList = this.pHazards;
					this.pCurrent.pType = clGameDefs.cGAME_ELEMENT_HAZARD;
					this.pCurrent.pTypesDef = clHazardDefs.cTYPES_DEF;
					this.pCurrent.pAssetPath = clHazardDefs.cASSET_PATH;
					break;

				case clGameDefs.cGAME_ELEMENT_ENEMY:
					this.pCurrent.pList = this.pEnemies;
					this.pCurrent.pType = clGameDefs.cGAME_ELEMENT_ENEMY;
					this.pCurrent.pTypesDef = clEnemyDefs.cTYPES_DEF;
					this.pCurrent.pAssetPath = clEnemyDefs.cASSET_PATH;
					break;

				case clGameDefs.cGAME_ELEMENT_ITEM:
					this.pCurrent.pList = this.pItems;
					this.pCurrent.pType = clGameDefs.cGAME_ELEMENT_ITEM;
					this.pCurrent.pTypesDef = clItemDefs.cTYPES_DEF;
					this.pCurrent.pAssetPath = clItemDefs.cASSET_PATH;
					break;

				case clGameDefs.cGAME_ELEMENT_PROP:
					this.pCurrent.pList = this.pProps;
					this.pCurrent.pType = clGameDefs.cGAME_ELEMENT_PROP;
					this.pCurrent.pTypesDef = clPropDefs.cTYPES_DEF;
					this.pCurrent.pAssetPath = clPropDefs.cASSET_PATH;
					break;

				default:
					this.mResetCurrent();
					break;
			}
		}
	}

	/// <summary>
	/// Wraps aGameObject in an stAsset, stamps its clMonoBase with type and ID, and appends it to
	/// the list for aType. Setting pIndex to the new last entry is what lets mCreateAsset's caller
	/// configure an object that was just instantiated.
	/// </summary>
	private void mAddAsset(int aType, int aID, ref GameObject aGameObject) {
		this.mGetListByType(aType);
		if (this.pCurrent.pList != null) {
			stAsset lAsset = new stAsset();

			lAsset.pGameObject = aGameObject;
			lAsset.pTransform = aGameObject.transform;
			lAsset.pColliders = aGameObject.transform.Find("Colliders");
			lAsset.pMeshes = aGameObject.transform.Find("Meshes");
			lAsset.pScript = aGameObject.GetComponent<clMonoBase>();
			if (lAsset.pScript != null){
				lAsset.pScript.pType = aType;
				lAsset.pScript.pID = aID;
			}

			this.pCurrent.pList.Add(lAsset);
			this.pCurrent.pIndex = this.pCurrent.pList.Count - 1;
		}
	}

	/// <summary>
	/// Instantiates aElementCount copies of each definition from aStartIdx up to but not including
	/// aAssetCount, so aAssetCount is an end index into aAssetDef. With start 0, end 6 and one
	/// copy, six objects are made. Each is named after its definition so mGetAssetIndex can match
	/// it later, parented under the playfield folder for its type, moved to the origin and left
	/// inactive.
	/// </summary>
	private void mCreateAssetCache(int aType, int aStartIdx, int aAssetCount, string aAssetPath, clGameDefs.stElementDef[] aAssetDef, int aElementCount) {
		for (int i = 0; i < aElementCount; i++) {
			for (int b = aStartIdx; b < aAssetCount; b++) {
				string lPath = aAssetPath + aAssetDef[b].pAssetPath;
				GameObject lGameObject = Instantiate(Resources.Load(lPath)) as GameObject;
				if (lGameObject != null) {
					lGameObject.name = aAssetDef[b].pName;
					lGameObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(aType);
                    lGameObject.transform.position = new Vector3(0, 0, 0);
					lGameObject.SetActive(false);
					this.mAddAsset(aType, aAssetDef[b].pID, ref lGameObject);
				}
			}
		}
	}

	/// <summary>
	/// Runs one loading step per call so the load can be spread across frames. Cases 0 to 4 fill
	/// platforms, hazards, enemies, items and props in that order. The counter is advanced
	/// afterwards and compared with 5: calls one to five return true, the sixth runs no case and
	/// returns false, and later calls keep returning false.
	/// </summary>
	public bool mPerformCache() {
		bool lCachePerformed = true;
			switch (this.pCacheIndex) {
				case 0:
                    mCreateAssetCache(clGameDefs.cGAME_ELEMENT_PLATFORM, 0, 6, clPlatformDefs.cASSET_PATH, clPlatformDefs.cTYPES_DEF, 1);
                    break;
				case 1:
                    mCreateAssetCache(clGameDefs.cGAME_ELEMENT_HAZARD, 0, 14, clHazardDefs.cASSET_PATH, clHazardDefs.cTYPES_DEF, 1);
                    break;
				case 2:
                    mCreateAssetCache(clGameDefs.cGAME_ELEMENT_ENEMY, 0, 9, clEnemyDefs.cASSET_PATH, clEnemyDefs.cTYPES_DEF, 1);
                    break;
				case 3:
                    mCreateAssetCache(clGameDefs.cGAME_ELEMENT_ITEM, 0, 4, clItemDefs.cASSET_PATH, clItemDefs.cTYPES_DEF, 1);
                    break;
				case 4:
                    mCreateAssetCache(clGameDefs.cGAME_ELEMENT_PROP, 0, 10, clPropDefs.cASSET_PATH, clPropDefs.cTYPES_DEF, 1);
                    break;
			}

		this.pCacheIndex++;
		lCachePerformed = (this.pCacheIndex <= clAssetManager.cLOAD_ASSET_STEP_COUNT);

		return lCachePerformed;
	}

	/// <summary>
	/// Culls one list per call. Any active object below the camera's lower edge, which is camera y
	/// minus the aperture's bottom, is deactivated so mGetAssetIndex can reuse it. With camera y 10
	/// and bottom 6 the edge is 4: an object at y 3.5 is turned off and one at y 4 stays.
	/// </summary>
	private void mDisableAssetList() {
		List<stAsset> lAssetList = null;
		switch (this.pListIndex) {
			case cASSETLIST_PLATFORMS: lAssetList = this.pPlatforms; break;
			case cASSETLIST_HAZARD: lAssetList = this.pHazards; break;
			case cASSETLIST_ENEMIES: lAssetList = this.pEnemies; break;
			case cASSETLIST_ITEMS: lAssetList = this.pItems; break;
			case cASSETLIST_PROPS: lAssetList = this.pProps; break;
		}

		if (lAssetList != null) {
			float lBottom = clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom;
			for (int r = 0, rMax = lAssetList.Count; r < rMax; r++) {
				if (lAssetList[r].pGameObject != null) {
					if (lAssetList[r].pGameObject.activeSelf) {
						if (lAssetList[r].pTransform.position.y < lBottom) {
							lAssetList[r].pGameObject.SetActive(false);
						}
					}
				}
			}
		}
		this.pListIndex = (this.pListIndex + 1 < cASSETLIST_TYPE_COUNT) ? this.pListIndex + 1 : 0;
	}

	/// <summary>
	/// Sets pIndex to the first inactive entry in the current list whose name matches the
	/// definition at aID, or to -1 when none matches or no list is selected. aID indexes pTypesDef,
	/// so it must be in range for that table. Entries whose GameObject compares equal to null,
	/// including destroyed ones, are logged and skipped.
	/// </summary>
	private void mGetAssetIndex(int aType, int aID) {
		if (this.pCurrent.pList != null) {
			for (int r = 0, rMax = this.pCurrent.pList.Count; r < rMax; r++) {
				if (this.pCurrent.pList[r].pGameObject == null){
					Debug.Log("Null: type: "+ aType.ToString() + " id: " + aID.ToString() + " name: " + this.pCurrent.pTypesDef[aID].pName);
				}
				if (this.pCurrent.pList[r].pGameObject != null) {
					if (!this.pCurrent.pList[r].pGameObject.activeSelf) {
						if (string.CompareOrdinal(this.pCurrent.pList[r].pTransform.name, this.pCurrent.pTypesDef[aID].pName) == 0) {
							this.pCurrent.pIndex = r;
							return;
						}
					}
				}
			}
		}
		this.pCurrent.pIndex = -1;
	}

	/// <summary>
	/// Deactivates every entry in aList but leaves it in the list, so it stays available for reuse.
	/// </summary>
	private void mDisableAssetList(ref List<stAsset> aList) {
		for (int i = 0; i < aList.Count; i++) {
			aList[i].pGameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Removes all entries from the list; the GameObjects themselves are not destroyed by this
	/// call.
	/// </summary>
	private void mCleanAssetList(ref List<stAsset> aList) {
		aList.Clear();
	}

	/// <summary>
	/// Returns the pool to its idle state between games: the cursor is cleared first, then every
	/// object in all five lists is turned off.
	/// </summary>
	public void mReset() {
		this.mResetCurrent();
		this.mDisableAssetList(ref this.pPlatforms);
		this.mDisableAssetList(ref this.pHazards);
		this.mDisableAssetList(ref this.pEnemies);
		this.mDisableAssetList(ref this.pItems);
		this.mDisableAssetList(ref this.pProps);
	}

	/// <summary>
	/// Hands out an inactive object for aType and aID. A free pooled object with the definition's
	/// name is moved to the origin and returned. Otherwise a new one is loaded from the type's base
	/// path plus the definition path and added, so the pool grows by one. Either way pIndex points
	/// at the returned object, which stays inactive until mSetAssetDefaults enables it. A null
	/// return means an unknown type or a failed load, and then pIndex is -1.
	/// </summary>
	public GameObject mCreateAsset(int aType, int aID) {
		GameObject lGameObject = null;

		this.mGetListByType(aType);
		this.mGetAssetIndex(aType, aID);

		if (this.pCurrent.pList != null) {
			if (this.pCurrent.pIndex > -1) {
				int lIdx = this.pCurrent.pIndex;

				// Reset before handing out so a reused object does not keep the position it had
				// when it was culled.
				this.pCurrent.pList[lIdx].pTransform.position = new Vector3(0, 0, 0);
				this.pCurrent.pList[lIdx].pGameObject.SetActive(false);
				lGameObject = this.pCurrent.pList[lIdx].pGameObject;

			}
			else {
				string lPath = this.pCurrent.pAssetPath + this.pCurrent.pTypesDef[aID].pAssetPath;
				lGameObject = Instantiate(Resources.Load(lPath)) as GameObject;
				if (lGameObject != null) {
					lGameObject.name = this.pCurrent.pTypesDef[aID].pName;
					lGameObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(aType);
                    lGameObject.transform.position = new Vector3(0, 0, 0);
					lGameObject.SetActive(false);
					this.mAddAsset(aType, aID, ref lGameObject);
				}
			}
		}
		else{
			Debug.Log("Null List");
		}

		return lGameObject;
	}

	/// <summary>
	/// Returns the object the cursor points at, or null when nothing is selected.
	/// </summary>
	public GameObject mGetAssetGameObject() {
		if (this.pCurrent.pList != null && this.pCurrent.pIndex > -1) {
			int lIdx = this.pCurrent.pIndex;
			return this.pCurrent.pList[lIdx].pGameObject;
		}
		return null;
	}

	/// <summary>
	/// Configures the entry chosen by the last mCreateAsset through its clMonoBase and only then
	/// activates it, so the script's defaults are in place before the object is enabled. aType and
	/// aID go to the script unchecked against the cursor; nothing happens when no entry is
	/// selected.
	/// </summary>
	public void mSetAssetDefaults(int aType, int aID, Vector3 aPosition, clMonoBase.enColors aColors) {
		if (this.pCurrent.pList != null && this.pCurrent.pIndex > -1) {
			int lIdx = this.pCurrent.pIndex;
			if (this.pCurrent.pList[lIdx].pScript != null) {
				this.pCurrent.pList[lIdx].pScript.mDefaults(aType, aID, aPosition, aColors);
				this.pCurrent.pList[lIdx].pGameObject.SetActive(true);

			}
			else {
				Debug.Log("Null with Type: " + this.pCurrent.pType.ToString() + " Idx: " + lIdx);
			}
		}
	}

	/// <summary>
	/// Same as the overload above, also passing an angle, behaviour and settings to the script.
	/// </summary>
	public void mSetAssetDefaults(int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors) {
		if (this.pCurrent.pList != null && this.pCurrent.pIndex > -1) {
			int lIdx = this.pCurrent.pIndex;
			if (this.pCurrent.pList[lIdx].pScript != null) {
				this.pCurrent.pList[lIdx].pScript.mDefaults(aType, aID, aPosition, aAngle, aBehavior, aSettings, aColors);
				this.pCurrent.pList[lIdx].pGameObject.SetActive(true);

			}
			else {
				Debug.Log("Null with Type: " + this.pCurrent.pType.ToString() + " Idx: " + lIdx);
			}
		}
	}

	#endregion FUNCTIONS

	#region MONOBEHAVIOUR
	/// <summary>
	/// Starts loading from step 0 with an empty cursor.
	/// </summary>
	void Start() {
		this.pCacheIndex = 0;
		this.mResetCurrent();
	}

	void Update() {
	}
	#endregion MONOBEHAVIOUR
}
