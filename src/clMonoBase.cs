/*
 * Base class for game elements. It holds shared enums and the structs that describe a move, a
 * rotation and a set of morphs, along with setters that fill them. Subclasses supply behavior
 * through the empty virtual mDefaults, mReset and mTriggerEnter. Particle helpers spawn prefabs by
 * name, either in world space under the playfield's particle folder or locally under pParticles.
 * Each clone is named after its prefab so the kill helpers can find it. Awake caches the transform
 * in pTransform, so overrides should call base.Awake.
 */
using UnityEngine;

public class clMonoBase : MonoBehaviour {
	public enum enColors { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q }
	public enum enBehavior { Null, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
	public enum enDirection { Null, CW, CCW, Forward, Backward, Up, Down, Left, Right }
	public enum enMoveType { Null, Linear, PingPong, Step, Spline, Spiral, Spring, Custom }
	public enum enMorphCtrl { Null, Expand, Idle, Contract }
	public enum enMorphSide { Null, Up, Down, Left, Right }

	[HideInInspector] public int pID;
	[HideInInspector] public int pType;

	/// <summary>
	/// Serializable so the inspector can edit it through pSettings.
	/// </summary>
	[System.Serializable] public struct stSettings {
		public float pDistActive;
		public float pTargetPosY;
	}

	public struct stActive {
		public bool pEnabled;
		public float pDistance;
	}

	public struct stDelay {
		public float pTime;
		public float pDuration;
		public stDelay(float aTime, float aDuration) {
			pTime = aTime;
			pDuration = aDuration;
		}
	}

	public struct stPositions {
		public float pLeft;
		public float pRight;
		public float pUp;
		public float pDown;
		public stPositions(float aLeft, float aRight, float aUp, float aDown) {
			pLeft = aLeft;
			pRight = aRight;
			pUp = aUp;
			pDown = aDown;
		}
	}

	public struct stMove {
		public enMoveType pType;
		public enDirection pDirection;
		public stPositions pPositions;
		public stDelay pDelay;
		public float pTime;
		public float pDuration;
		public float pSpeed;
	}

	public struct stAngle {
		public float pStart;
		public float pEnd;
		public stAngle(float aStart, float aEnd) {
			pStart = aStart;
			pEnd = aEnd;
		}
	}

	public struct stRadius {
		public float pStart;
		public float pEnd;
		public stRadius(float aStart, float aEnd) {
			pStart = aStart;
			pEnd = aEnd;
		}
	}

	public struct stRotation {
		public enMoveType pMoveType;
		public enDirection pDirection;
		public stAngle pAngle;
		public stRadius pRadius;
		public stDelay pDelay;
		public float pTime;
		public float pDistCenter;
		public float pDuration;
		public float pSpeed;
	}

	public struct stMorphType {
		public stDelay pDelay;
		public float pDuration;
		public float pDistance;
		public stMorphType(stDelay aDelay, float aDuration, float aDistance) {
			pDelay = aDelay;
			pDuration = aDuration;
			pDistance = aDistance;
		}
	}

	public struct stMorph {
		public enMorphCtrl pCtrl;
		public enMorphSide pSide;
		public float pTime;
		public stDelay pDelay;
		public stMorphType pExpand;
		public stMorphType pContract;
	}

	[SerializeField] public enBehavior pBehavior;
	[SerializeField] public stSettings pSettings;
	[SerializeField] public enColors pColors;
	protected bool pEnabled;
	protected Transform pTransform;
	protected stMove pMove;
	protected stRotation pRotation;
	/// <summary>
	/// Indexed by mSetMorph; the no-argument mSetMorph replaces it with an empty array.
	/// </summary>
	protected stMorph[] pMorph;
	protected stActive pActive;
	public Transform pParticles;

	public virtual void mDefaults(int aType, int aID) {

	}

	public virtual void mDefaults(int aType, int aID, Vector3 aPosition, enColors aColors) {

	}

	public virtual void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors) {

	}

	public virtual void mReset() {

	}

	public virtual void mTriggerEnter(Collider aOther) {

	}

	/// <summary>
	/// With aLocal false, the clone is parented to the playfield's particle folder and placed in
	/// world space. With aLocal true, it goes under pParticles in local space; if pParticles is
	/// null, it is left unparented where Instantiate put it. An empty name spawns nothing. The
	/// clone is named aParticle so mKillParticle can match it.
	/// </summary>
	protected void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation, bool aLocal)
	{
		const bool wLOCAL = true;
		if(aParticle.Length > 0) {
			string wParticle = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
			GameObject wObject = Instantiate(Resources.Load(wParticle)) as GameObject;
			if(wObject != null) {
				wObject.name = aParticle;
				if(!aLocal) {
					wObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
					wObject.transform.position = aPosition;
					wObject.transform.rotation = aRotation;
				} else if(aLocal == wLOCAL) {
					if(pParticles != null) {
						wObject.transform.parent = pParticles;
						wObject.transform.localPosition = aPosition;
						wObject.transform.localRotation = aRotation;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same placement rules as the overload above, but the prefab's own rotation is kept.
	/// </summary>
	protected void mFireParticle(string aParticle, Vector3 aPosition, bool aLocal)
	{
		const bool wLOCAL = true;
		if(aParticle.Length > 0) {
			string wParticle = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
			GameObject wObject = Instantiate(Resources.Load(wParticle)) as GameObject;
			if(wObject != null) {
				wObject.name = aParticle;
				if(!aLocal) {
					wObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
					wObject.transform.position = aPosition;
				} else if(aLocal == wLOCAL) {
					if(pParticles != null) {
						wObject.transform.parent = pParticles;
						wObject.transform.localPosition = aPosition;
					}
				}
			}
		}
	}

	/// <summary>
	/// Affects every child of pParticles whose name matches aParticle exactly (ordinal compare).
	/// When not immediate, a child with clAutoDestructParticleSystem is told to KillLoop so it ends
	/// by itself; any other child is destroyed. Destroy takes effect at the end of the frame, so
	/// the loop still sees all children.
	/// </summary>
	protected void mKillParticle(string aParticle, bool aImmediately)
	{
		if(pParticles == null) return;
		foreach(Transform wParticle in pParticles) {
			if(string.CompareOrdinal(wParticle.name, aParticle) == 0) {
				if(aImmediately) {
					Destroy(wParticle.gameObject);
				} else {
					clAutoDestructParticleSystem wScript = wParticle.GetComponent<clAutoDestructParticleSystem>();
					if(wScript != null) {
						wScript.KillLoop();
					} else {
						Destroy(wParticle.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Walks children from last to first so indices stay valid, using the same stop-or-destroy rule
	/// as mKillParticle.
	/// </summary>
	protected void mKillAllParticles(bool aImmediately)
	{
		if(pParticles != null) {
			int wChildCount = pParticles.childCount - 1;
			for(int wNdx = wChildCount; wNdx >= 0; wNdx--) {
				Transform wParticle = pParticles.GetChild(wNdx);
				if(aImmediately) {
					Destroy(wParticle.gameObject);
				} else {
					clAutoDestructParticleSystem wScript = wParticle.GetComponent<clAutoDestructParticleSystem>();
					if(wScript != null) {
						wScript.KillLoop();
					} else {
						Destroy(wParticle.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets pTime to 0 so the new move starts from its beginning.
	/// </summary>
	protected void mSetMove(enMoveType aMoveType, enDirection aDirection, stPositions aPositions, stDelay aDelay, float aDuration, float aSpeed)
	{
		pMove.pType = aMoveType;
		pMove.pDirection = aDirection;
		pMove.pPositions = aPositions;
		pMove.pDelay = aDelay;
		pMove.pDuration = aDuration;
		pMove.pSpeed = aSpeed;
		pMove.pTime = 0f;
	}

	/// <summary>
	/// Clears movement: type Null, direction Forward, every value zero.
	/// </summary>
	protected void mSetMove()
	{
		mSetMove(enMoveType.Null, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 0f, 0f);
	}

	protected void mSetRotation(enMoveType aMoveType, enDirection aDirection, stAngle aAngle, stRadius aRadius, stDelay aDelay, float aDistCenter, float aDuration, float aSpeed)
	{
		pRotation.pMoveType = aMoveType;
		pRotation.pDirection = aDirection;
		pRotation.pAngle = aAngle;
		pRotation.pRadius = aRadius;
		pRotation.pDelay = aDelay;
		pRotation.pTime = 0f;
		pRotation.pDistCenter = aDistCenter;
		pRotation.pDuration = aDuration;
		pRotation.pSpeed = aSpeed;
	}

	protected void mSetRotate()
	{
		mSetRotation(enMoveType.Null, enDirection.Forward, new stAngle(0f, 0f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 0f, 0f);
	}

	/// <summary>
	/// aIdx must lie inside pMorph; after the no-argument mSetMorph the array is empty, so any
	/// index throws. Unlike move and rotation, the start time comes from aTime.
	/// </summary>
	protected void mSetMorph(int aIdx, enMorphCtrl aCtrl, enMorphSide aSide, float aTime, stDelay aDelay, stMorphType aExpand, stMorphType aContract)
	{
		pMorph[aIdx].pCtrl = aCtrl;
		pMorph[aIdx].pSide = aSide;
		pMorph[aIdx].pTime = aTime;
		pMorph[aIdx].pDelay = aDelay;
		pMorph[aIdx].pExpand = aExpand;
		pMorph[aIdx].pContract = aContract;
	}

	protected void mSetMorph()
	{
		pMorph = new stMorph[0];
	}

	public virtual void Awake()
	{
		pTransform = transform;
	}

	public void mEnabled(bool aEnabled)
	{
		pEnabled = aEnabled;
	}

	public Material mGetSharedMaterial(int aColorID)
	{
		// Zero-pads IDs below 10: 7 loads "Materials/matColor_07", 12 loads
		// "Materials/matColor_12"; negatives also get a leading 0. Returns null if no such
		// material is found.
		string wPath = "Materials/matColor_" + (aColorID < 10 ? "0" + aColorID.ToString() : aColorID.ToString());
		Material wMaterial = Resources.Load(wPath) as Material;
		return wMaterial;
	}
}
