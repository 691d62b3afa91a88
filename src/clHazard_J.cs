/*
 * Drives a hazard whose mesh edges push outward and pull back, with a two-rectangle polygon
 * collider re-fitted to follow them. mDefaults first restores the cached rest vertices, then fits
 * the collider, then lets mApplyBehavior choose which sides morph and whether the mesh also
 * swings. Each frame, Update runs mMorph. mMorph offsets edge vertices from the cached copy in
 * pVertices, writes them to the mesh and re-fits both collider paths. Update then calls mRotate
 * and deactivates the object once it drops below the camera's lower bound.
 */
using UnityEngine;

public class clHazard_J : clHazard
{
	/// <summary>
	/// Indices into the mesh vertex array for the three vertices along each outer edge; mMorph
	/// moves each triple together. All twelve indices differ, so moving one side, such as Up, never
	/// shifts a vertex that another side, such as Left, also moves.
	/// </summary>
	private const int cMESH_VERTICE_TOP_LEFT = 6;
	private const int cMESH_VERTICE_TOP_MIDDLE = 5;
	private const int cMESH_VERTICE_TOP_RIGHT = 15;
	private const int cMESH_VERTICE_BOTTOM_LEFT = 20;
	private const int cMESH_VERTICE_BOTTOM_MIDDLE = 12;
	private const int cMESH_VERTICE_BOTTOM_RIGHT = 11;
	private const int cMESH_VERTICE_RIGHT_TOP = 17;
	private const int cMESH_VERTICE_RIGHT_MIDDLE = 13;
	private const int cMESH_VERTICE_RIGHT_BOTTOM = 14;
	private const int cMESH_VERTICE_LEFT_TOP = 1;
	private const int cMESH_VERTICE_LEFT_MIDDLE = 0;
	private const int cMESH_VERTICE_LEFT_BOTTOM = 19;

	/// <summary>
	/// Rest positions copied from the mesh on the first mSetVertices call. Every morph offset is
	/// added to these rather than to the current vertices, so offsets never pile up from frame to
	/// frame.
	/// </summary>
	private Vector3[] pVertices;

	public MeshFilter pMeshFilter;
	public PolygonCollider2D pCollider;

	/// <summary>
	/// Collider path 0 takes its points from the ends of the right and left edges, giving the
	/// horizontal rectangle. mSetCollider copies entry i into point i, so this order sets the
	/// path's point order.
	/// </summary>
	private readonly int[] cVERTICES_INDEX_HORIZONTAL_COLLIDER = new int[]
	{
		cMESH_VERTICE_RIGHT_TOP,
		cMESH_VERTICE_RIGHT_BOTTOM,
		cMESH_VERTICE_LEFT_BOTTOM,
		cMESH_VERTICE_LEFT_TOP
	};
	/// <summary>
	/// Collider path 1 takes its points from the ends of the bottom and top edges, giving the
	/// vertical rectangle.
	/// </summary>
	private readonly int[] cVERTICES_INDEX_VERTICAL_COLLIDER = new int[]
	{
		cMESH_VERTICE_BOTTOM_RIGHT,
		cMESH_VERTICE_BOTTOM_LEFT,
		cMESH_VERTICE_TOP_LEFT,
		cMESH_VERTICE_TOP_RIGHT
	};

	/// <summary>
	/// mSetVertices runs before mSetCollider so the collider is fitted to unmorphed vertices.
	/// mApplyBehavior runs after mSetMorph, so the pMorph array it builds is the one mMorph uses.
	/// The last steps take pAngle and the mesh's local rotation from the rotation start angle set
	/// by the behavior.
	/// </summary>
	public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
	{
		pType = aType;
		pID = aID;
		pAngle = aAngle;
		pBehavior = aBehavior;
		pSettings = aSettings;
		pColors = aColors;

		pTransform.position = aPosition;
		pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));
		pMesh.localRotation = Quaternion.identity;

		mSetVertices();
		mSetCollider();
		mSetMove();
		mSetRotate();
		mSetMorph();
		mApplyBehavior();

		mChangeMaterial(1, 0);

		pAngle = pRotation.pAngle.pStart;

		pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pRotation.pAngle.pStart));

		pEnabled = true;
	}

	/// <summary>
	/// The first call caches the mesh's vertex positions. Later calls write the cache back, undoing
	/// offsets that mMorph left on the mesh, and recalculate bounds. Unity's mesh.vertices returns
	/// a copy, so the edited array has to be assigned back before the change takes effect.
	/// </summary>
	private void mSetVertices()
	{
		if(pVertices == null)
		{
			pVertices = new Vector3[pMeshFilter.mesh.vertices.Length];

			for(int i = 0; i < pVertices.Length; i++)
			{
				pVertices[i] = pMeshFilter.mesh.vertices[i];
			}
		}
		else
		{
			Vector3[] lVertices = pMeshFilter.mesh.vertices;

			for(int i = 0; i < pVertices.Length; i++)
			{
				lVertices[i] = pVertices[i];
			}

			pMeshFilter.mesh.vertices = lVertices;
			pMeshFilter.mesh.RecalculateBounds();
		}
	}

	/// <summary>
	/// Copies the x and y of chosen mesh vertices into the two collider paths and drops z. It has
	/// to run after every vertex change, or the collider lags behind the visible shape.
	/// </summary>
	private void mSetCollider()
	{
		Vector2[] VectPath0 = pCollider.GetPath(0);
		for (int i = 0; i < VectPath0.Length; i++)
		{
			int iIndex = cVERTICES_INDEX_HORIZONTAL_COLLIDER[i];
			VectPath0[i].x = pMeshFilter.mesh.vertices[iIndex].x;
			VectPath0[i].y = pMeshFilter.mesh.vertices[iIndex].y;
		}
		pCollider.SetPath(0, VectPath0);

		Vector2[] VectPath1 = pCollider.GetPath(1);
		for (int i = 0; i < VectPath1.Length; i++)
		{
			int iIndex = cVERTICES_INDEX_VERTICAL_COLLIDER[i];
			VectPath1[i].x = pMeshFilter.mesh.vertices[iIndex].x;
			VectPath1[i].y = pMeshFilter.mesh.vertices[iIndex].y;
		}
		pCollider.SetPath(1, VectPath1);
	}

	/// <summary>
	/// Replaces pMorph with one entry per moving side and, for C to F, also sets a ping-pong
	/// rotation. Each array size matches its number of mSetMorph calls, because mMorph reads every
	/// slot. Behaviors not listed here leave pMorph and the rotation as this method found them.
	/// </summary>
	private void mApplyBehavior()
	{
		switch(pBehavior)
		{
			case enBehavior.A: // Expand-Contract, Decreasing
			{
				pMorph = new stMorph[4];
				mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0.0f, new stDelay(0.0f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f));
				mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0.0f, new stDelay(0.0f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f));
				mSetMorph(2, enMorphCtrl.Expand, enMorphSide.Right, 0.0f, new stDelay(0.0f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f));
				mSetMorph(3, enMorphCtrl.Expand, enMorphSide.Down, 0.0f, new stDelay(0.0f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 2.0f));
			}
			break;

			case enBehavior.B: // Expand-Contract, All, Square
			{
				pMorph = new stMorph[4];
				mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetMorph(2, enMorphCtrl.Expand, enMorphSide.Right, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetMorph(3, enMorphCtrl.Expand, enMorphSide.Down, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
			}
			break;

			case enBehavior.C: // Expand-Contract, Up-Left, Rotate to CW
			{
				pMorph = new stMorph[2];
				mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.0f, 0.0f);
			}
			break;

			case enBehavior.D: // Expand-Contract, Up-Right, Rotate to CCW
			{
				pMorph = new stMorph[2];
				mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Right, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.0f));
				mSetRotation(enMoveType.PingPong, enDirection.CCW, new stAngle(0.0f, 90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.0f, 0.0f);
			}
			break;

			case enBehavior.E: // Expand-Contract, Up-Right, Rotate to CW 10 CCW
			{
				pMorph = new stMorph[2];
				mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.5f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.5f));
				mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Right, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.5f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.5f));
				mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(-10.0f, 10.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.0f, 0.0f);
			}
			break;

			case enBehavior.F: // Expand-Contract, Down-Left, Rotate to CW 10 CCW
			{
				pMorph = new stMorph[2];
				mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Down, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.5f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.5f));
				mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0.0f, new stDelay(0.0f, 0.0f), new stMorphType(new stDelay(0.0f, 0.0f), 0.2f, 1.5f), new stMorphType(new stDelay(0.0f, 0.0f), 0.5f, 1.5f));
				mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(-10.0f, 10.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.0f, 0.0f);
			}
			break;
		}
	}

	/// <summary>
	/// Advances every morph entry by one frame, then rebuilds the mesh and collider. Each entry
	/// first waits out its own pDelay. After that it alternates between Expand and Contract, and
	/// each phase has its own wait and shares the entry's pTime timer.
	/// </summary>
	private void mMorph()
	{
		// Starting from the current mesh keeps a side whose entry is still waiting at its last
		// offset instead of snapping it back.
		Vector3[] lVertices = pMeshFilter.mesh.vertices;

		for(int i = 0; i < pMorph.Length; i++)
		{
			// mMorph never resets pDelay.pTime, so this outer wait does not repeat between
			// expand-contract cycles.
			if(pMorph[i].pDelay.pTime < pMorph[i].pDelay.pDuration)
			{
				pMorph[i].pDelay.pTime += Time.deltaTime;
			}
			else
			{
				switch(pMorph[i].pCtrl)
				{
					case enMorphCtrl.Expand:
					{
						if(pMorph[i].pExpand.pDelay.pTime < pMorph[i].pExpand.pDelay.pDuration)
						{
							pMorph[i].pExpand.pDelay.pTime += Time.deltaTime;
						}
						else
						{
							pMorph[i].pTime += Time.deltaTime;
							// Take a duration of 2 and a distance of 0.5. At 1 second, lFactor is 0.5
							// and SmoothStep gives an offset of 0.25. A zero duration makes lFactor
							// infinite, so the side jumps to its full distance and flips state
							// straight away.
							float lFactor = pMorph[i].pTime / pMorph[i].pExpand.pDuration;
							// Unity's SmoothStep clamps the factor to 0..1, so a frame that
							// overshoots the duration still lands exactly on the full distance
							// before the switch below.
							float lDistance = Mathf.SmoothStep(0.0f, pMorph[i].pExpand.pDistance, lFactor);

							switch(pMorph[i].pSide)
							{
								case enMorphSide.Up:
								{
									// Writing base position plus lDistance puts the side exactly
									// lDistance from its rest edge, whatever it showed last frame.
									lVertices[cMESH_VERTICE_TOP_LEFT].y = pVertices[cMESH_VERTICE_TOP_LEFT].y + lDistance;
									lVertices[cMESH_VERTICE_TOP_MIDDLE].y = pVertices[cMESH_VERTICE_TOP_MIDDLE].y + lDistance;
									lVertices[cMESH_VERTICE_TOP_RIGHT].y = pVertices[cMESH_VERTICE_TOP_RIGHT].y + lDistance;
								}
								break;

								case enMorphSide.Down:
								{
									lVertices[cMESH_VERTICE_BOTTOM_LEFT].y = pVertices[cMESH_VERTICE_BOTTOM_LEFT].y - lDistance;
									lVertices[cMESH_VERTICE_BOTTOM_MIDDLE].y = pVertices[cMESH_VERTICE_BOTTOM_MIDDLE].y - lDistance;
									lVertices[cMESH_VERTICE_BOTTOM_RIGHT].y = pVertices[cMESH_VERTICE_BOTTOM_RIGHT].y - lDistance;
								}
								break;

								case enMorphSide.Right:
								{
									lVertices[cMESH_VERTICE_RIGHT_TOP].x = pVertices[cMESH_VERTICE_RIGHT_TOP].x + lDistance;
									lVertices[cMESH_VERTICE_RIGHT_MIDDLE].x = pVertices[cMESH_VERTICE_RIGHT_MIDDLE].x + lDistance;
									lVertices[cMESH_VERTICE_RIGHT_BOTTOM].x = pVertices[cMESH_VERTICE_RIGHT_BOTTOM].x + lDistance;
								}
								break;

								case enMorphSide.Left:
								{
									lVertices[cMESH_VERTICE_LEFT_TOP].x = pVertices[cMESH_VERTICE_LEFT_TOP].x - lDistance;
									lVertices[cMESH_VERTICE_LEFT_MIDDLE].x = pVertices[cMESH_VERTICE_LEFT_MIDDLE].x - lDistance;
									lVertices[cMESH_VERTICE_LEFT_BOTTOM].x = pVertices[cMESH_VERTICE_LEFT_BOTTOM].x - lDistance;
								}
								break;
							}

							// Clearing the timer lets Contract start its easing from zero.
							// Clearing pExpand's wait makes that wait run again before the next
							// expand.
							if(lFactor >= 1.0f)
							{
								pMorph[i].pTime = 0.0f;
								pMorph[i].pExpand.pDelay.pTime = 0.0f;
								pMorph[i].pCtrl = enMorphCtrl.Contract;
							}
						}
					}
					break;

					case enMorphCtrl.Contract:
					{
						if(pMorph[i].pContract.pDelay.pTime < pMorph[i].pContract.pDelay.pDuration)
						{
							pMorph[i].pContract.pDelay.pTime += Time.deltaTime;
						}
						else
						{
							pMorph[i].pTime += Time.deltaTime;
							float lFactor = pMorph[i].pTime / pMorph[i].pContract.pDuration;
							// Contract eases from pContract.pDistance down to 0, wherever the
							// expand phase stopped, so the side only turns without a jump when
							// both distances match. With distance 0.5 and duration 2, at 0.5
							// seconds the factor is 0.25, SmoothStep yields 0.15625 of the way,
							// and the offset is about 0.42.
							float lDistance = Mathf.SmoothStep(pMorph[i].pContract.pDistance, 0.0f, lFactor);

							switch(pMorph[i].pSide)
							{
								case enMorphSide.Up:
								{
									lVertices[cMESH_VERTICE_TOP_LEFT].y = pVertices[cMESH_VERTICE_TOP_LEFT].y + lDistance;
									lVertices[cMESH_VERTICE_TOP_MIDDLE].y = pVertices[cMESH_VERTICE_TOP_MIDDLE].y + lDistance;
									lVertices[cMESH_VERTICE_TOP_RIGHT].y = pVertices[cMESH_VERTICE_TOP_RIGHT].y + lDistance;
								}
								break;

								case enMorphSide.Down:
								{
									lVertices[cMESH_VERTICE_BOTTOM_LEFT].y = pVertices[cMESH_VERTICE_BOTTOM_LEFT].y - lDistance;
									lVertices[cMESH_VERTICE_BOTTOM_MIDDLE].y = pVertices[cMESH_VERTICE_BOTTOM_MIDDLE].y - lDistance;
									lVertices[cMESH_VERTICE_BOTTOM_RIGHT].y = pVertices[cMESH_VERTICE_BOTTOM_RIGHT].y - lDistance;
								}
								break;

								case enMorphSide.Right:
								{
									lVertices[cMESH_VERTICE_RIGHT_TOP].x = pVertices[cMESH_VERTICE_RIGHT_TOP].x + lDistance;
									lVertices[cMESH_VERTICE_RIGHT_MIDDLE].x = pVertices[cMESH_VERTICE_RIGHT_MIDDLE].x + lDistance;
									lVertices[cMESH_VERTICE_RIGHT_BOTTOM].x = pVertices[cMESH_VERTICE_RIGHT_BOTTOM].x + lDistance;
								}
								break;

								case enMorphSide.Left:
								{
									lVertices[cMESH_VERTICE_LEFT_TOP].x = pVertices[cMESH_VERTICE_LEFT_TOP].x - lDistance;
									lVertices[cMESH_VERTICE_LEFT_MIDDLE].x = pVertices[cMESH_VERTICE_LEFT_MIDDLE].x - lDistance;
									lVertices[cMESH_VERTICE_LEFT_BOTTOM].x = pVertices[cMESH_VERTICE_LEFT_BOTTOM].x - lDistance;
								}
								break;
							}

							// Switching back clears pContract's wait, so the next contract pauses
							// again.
							if(lFactor >= 1.0f)
							{
								pMorph[i].pTime = 0.0f;
								pMorph[i].pContract.pDelay.pTime = 0.0f;
								pMorph[i].pCtrl = enMorphCtrl.Expand;
							}
						}
					}
					break;
				}
			}
		}

		// The mesh is written before mSetCollider because that method reads the vertices back from
		// the mesh.
		pMeshFilter.mesh.vertices = lVertices;
		pMeshFilter.mesh.RecalculateBounds();

		mSetCollider();
	}

	/// <summary>
	/// Work happens only while this hazard is enabled and the game is running. Morphing runs before
	/// rotation each frame.
	/// </summary>
	private void Update()
	{
		if(pEnabled && clGameData.pGame.pRunning)
		{
			mMorph();
			mRotate();

			// Once the hazard's y falls below the camera's y minus the aperture's bottom value,
			// the object is deactivated, which stops Unity from calling Update.
			if(pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
