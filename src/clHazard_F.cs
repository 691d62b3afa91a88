/*
 * Builds a row of separate mesh segments that either scroll sideways as a looping belt or move
 * together as the whole hazard, depending on the behavior. mDefaults stores the spawn values, runs
 * the base set-up calls and the behavior switch, colours every segment, and lays the segments out
 * from the chosen move type and direction. For that reason the switch must run before layout.
 * Update calls only mMoveEX, which either shifts each segment's local x and wraps any segment
 * leaving the view, or eases the parent's world x. The object is deactivated once it falls below
 * the camera's lower edge.
 */
using UnityEngine;

public class clHazard_F : clHazard
{
	#region Variables
	/// <summary>
	/// Gap between the edges of neighbouring segments, added on top of their half-widths.
	/// </summary>
	private const float cDISTANCE_MESHES = 1.5f;
	/// <summary>
	/// Width of each segment, indexed in step with pMeshes. pMeshes needs at least this many
	/// entries, because layout walks this array's length.
	/// </summary>
	private float[] cMESH_SIZE = { 1.75f, 1.28f, 1.28f, 0.7f, 1.75f, 0.7f, 1.28f, 1.75f };
	
	[System.Serializable]
	public struct stMeshes
	{
		public Transform pTransform;
		public Renderer pRenderer;
	}
	
	public stMeshes[] pMeshes;
	#endregion

	#region Public Methods
	public override void mDefaults( int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors )
	{
		pType = aType;
		pID = aID;
		pAngle = aAngle;
		pBehavior = aBehavior;
		pSettings = aSettings;
		pColors = aColors;

		pTransform.position = aPosition;
		pTransform.rotation = Quaternion.Euler( new Vector3( 0, 0, pAngle ) );
		
		mSetMove();
		mSetRotate();
		mSetMorph();
		mApplyBehavior();
		
		// Layout reads pMove, so it has to come after mApplyBehavior.
		mChangeMaterials();
		mSetMeshesPositions();

		pEnabled = true;
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Renderer.sharedMaterials hands back a copy of the array. Edits only take effect once the
	/// array is assigned back, and each renderer needs at least two slots.
	/// </summary>
	private void mChangeMaterials()
	{
		for ( int i = 0; i < pMeshes.Length; i++ )
		{
			Material[] tMaterials = pMeshes[i].pRenderer.sharedMaterials;
			// Slot 1 gets the palette's colour A and slot 0 gets colour B, both picked by the
			// integer value of pColors.
			tMaterials[1] = clGameRefs.pColorPalette.mGetMaterialColorA( (int)pColors );
			tMaterials[0] = clGameRefs.pColorPalette.mGetMaterialColorB( (int)pColors );
			
			pMeshes[i].pRenderer.sharedMaterials = tMaterials;
		}
	}
	
	/// <summary>
	/// Each centre is the previous one plus the gap plus both half-widths, so neighbours keep
	/// cDISTANCE_MESHES between their edges. With the listed widths the centres run 0, then 1.5 +
	/// (1.75 + 1.28) / 2 = 3.015, then 3.015 + 1.5 + 1.28 = 5.795, and so on.
	/// </summary>
	private void mSetMeshesPositions()
	{
		float tCurPos = 0;
		float[] tMeshPositions = new float[cMESH_SIZE.Length];
		for ( int i = 0; i < cMESH_SIZE.Length; i++ )
		{
			if ( i > 0 )
			{
				float tDistance = cMESH_SIZE[i - 1] / 2 + cMESH_SIZE[i] / 2;
				tCurPos += cDISTANCE_MESHES + tDistance;
			}
			
			tMeshPositions[i] = tCurPos;
		}
		
		// PingPong moves the whole hazard, so the segments keep the local positions they already
		// have.
		if ( pMove.pType == clMonoBase.enMoveType.PingPong )
			return;

		for ( int i = 0; i < tMeshPositions.Length; i++ )
		{
			// Segments that move left start at positive x and trail off to the right. Segments
			// that move right are mirrored to negative x, so the row always extends behind its
			// direction of travel.
			float tLocalPosX = pMove.pDirection == clMonoBase.enDirection.Left ? tMeshPositions[i] : -tMeshPositions[i];
			pMeshes[i].pTransform.localPosition = new Vector3( tLocalPosX, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
		}
	}
	
	/// <summary>
	/// A and B scroll the belt steadily, C and D swing the whole hazard, E and F scroll in bursts
	/// with pauses, and G and H ease the hazard out and snap it back. Other behaviors set no move.
	/// </summary>
	private void mApplyBehavior()
	{
		switch ( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Right, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 2 );
			break;
			
		case clMonoBase.enBehavior.B:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Left, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 2 );
			break;
			
		case clMonoBase.enBehavior.C:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Right, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 3, 0 );
			break;
			
		case clMonoBase.enBehavior.D:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 3, 0 );
			break;
			
		case clMonoBase.enBehavior.E:
			mSetMove( clMonoBase.enMoveType.Step, clMonoBase.enDirection.Right, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0.5f ), 0.5f, 3 );
			break;
			
		case clMonoBase.enBehavior.F:
			mSetMove( clMonoBase.enMoveType.Step, clMonoBase.enDirection.Left, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0.5f ), 0.5f, 3 );
			break;
		
		case clMonoBase.enBehavior.G:
			mSetMove( clMonoBase.enMoveType.Spring, clMonoBase.enDirection.Right, new clMonoBase.stPositions( 2.5f, 6.5f, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 2, 0 );
			break;

		case clMonoBase.enBehavior.H:
			mSetMove( clMonoBase.enMoveType.Spring, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -2.5f, -6.5f, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 2, 0 );
			break;
		}
	}
	
	/// <summary>
	/// The branch is chosen by pMove.pType. Linear and Step move the segments inside the parent,
	/// while PingPong and Spring write the parent's world x.
	/// </summary>
	private void mMoveEX()
	{
		switch ( pMove.pType )
		{
		case clMonoBase.enMoveType.Linear:
			// Distance each segment covers this frame, which keeps the scroll rate independent of
			// frame rate.
			float tSpeed = pMove.pSpeed * Time.deltaTime;
			
			switch ( pMove.pDirection )
			{
			case clMonoBase.enDirection.Left:
				for ( int i = 0; i < pMeshes.Length; i++ )
				{
					pMeshes[i].pTransform.localPosition = new Vector3( pMeshes[i].pTransform.localPosition.x - tSpeed, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
					
					// Wrap rule: a segment that passes the left edge is placed after the segment
					// before it in the array, at that segment's absolute x plus both half-widths
					// and the gap, so the row loops. Example: segment 3 (width 0.7) wraps while
					// segment 2 (width 1.28) sits at 4, so it lands at 4 + 0.35 + 0.64 + 1.5 =
					// 6.49.
					if ( pMeshes[i].pTransform.localPosition.x < -clGameRefs.pMainCamera.pScript.pViewSize.pWidth )
					{
						float tX = 0;
						if ( i == 0 )
						{
							// First.
							float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[pMeshes.Length - 1] / 2 + cDISTANCE_MESHES;
							// Segment 0 is placed behind the last segment, which has not moved yet
							// this frame. Taking off tSpeed makes up for that move, which comes
							// later in the loop.
							tX = Mathf.Abs( pMeshes[pMeshes.Length - 1].pTransform.localPosition.x ) + tDistance - tSpeed;
						}
						else
						{
							// Segment i - 1 has already moved this frame, so unlike the i == 0
							// case no speed allowance is taken off.
							float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[i - 1] / 2 + cDISTANCE_MESHES;
							tX = Mathf.Abs( pMeshes[i - 1].pTransform.localPosition.x ) + tDistance;
						}
						
						pMeshes[i].pTransform.localPosition = new Vector3( tX, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
					}
				}
				break;
				
			case clMonoBase.enDirection.Right:
				for ( int i = 0; i < pMeshes.Length; i++ )
				{
					pMeshes[i].pTransform.localPosition = new Vector3( pMeshes[i].pTransform.localPosition.x + tSpeed, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
					
					// Mirror of the left case: a segment passing the right edge is placed on the
					// negative side, behind the segment before it.
					if ( pMeshes[i].pTransform.localPosition.x > clGameRefs.pMainCamera.pScript.pViewSize.pWidth )
					{
						float tX = 0;
						if ( i == 0 )
						{
							// First.
							float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[pMeshes.Length - 1] / 2 + cDISTANCE_MESHES;
							// As in the left case, the last segment has not moved yet this frame,
							// so tSpeed is taken off before the sign is flipped.
							tX = -( Mathf.Abs( pMeshes[pMeshes.Length - 1].pTransform.localPosition.x ) + tDistance - tSpeed );
						}
						else
						{
							float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[i - 1] / 2 + cDISTANCE_MESHES;
							tX = -( Mathf.Abs( pMeshes[i - 1].pTransform.localPosition.x ) + tDistance );
						}
						
						pMeshes[i].pTransform.localPosition = new Vector3( tX, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
					}
				}
				break;
			}
			break;
			
		case clMonoBase.enMoveType.PingPong:
			switch ( pMove.pDirection )
			{
			case clMonoBase.enDirection.Right:
				pMove.pTime += Time.deltaTime;
				
				float tAlpha = pMove.pTime / pMove.pDuration;
				// Whole-hazard sweep between pLeft and pRight over pDuration, eased by SmoothStep,
				// which clamps the fraction. The resulting x is absolute in world space, not
				// relative to the spawn x.
				float tLerpX = Mathf.SmoothStep( pMove.pPositions.pLeft, pMove.pPositions.pRight, tAlpha );
				pTransform.position = new Vector3( tLerpX, pTransform.position.y, pTransform.position.z );
				
				// At the end of a leg the timer restarts and the direction flips, so each leg
				// takes pDuration.
				if ( tAlpha >= 1 )
				{
					pMove.pTime = 0;
					pMove.pDirection = clMonoBase.enDirection.Left;
				}
				break;
				
			case clMonoBase.enDirection.Left:
				pMove.pTime += Time.deltaTime;
				
				float tAlpha2 = pMove.pTime / pMove.pDuration;
				float tLerpX2 = Mathf.SmoothStep( pMove.pPositions.pRight, pMove.pPositions.pLeft, tAlpha2 );
				pTransform.position = new Vector3( tLerpX2, pTransform.position.y, pTransform.position.z );
				
				if ( tAlpha2 >= 1 )
				{
					pMove.pTime = 0;
					pMove.pDirection = clMonoBase.enDirection.Right;
				}
				break;
			}
			break;
			
		case clMonoBase.enMoveType.Step:
			switch ( pMove.pDirection )
			{
			case clMonoBase.enDirection.Left:
				// Step cycle: wait until pDelay.pTime reaches pDelay.pDuration, then scroll like
				// Linear for pDuration. With a 0.5 delay and a 0.5 duration, the belt pauses half
				// a second and moves half a second, over and over.
				if ( pMove.pDelay.pTime < pMove.pDelay.pDuration )
				{
					pMove.pDelay.pTime += Time.deltaTime;	
				}
				else
				{
					pMove.pTime += Time.deltaTime;
					float tStepSpeed = pMove.pSpeed * Time.deltaTime;
					for ( int i = 0; i < pMeshes.Length; i++ )
					{
						pMeshes[i].pTransform.localPosition = new Vector3( pMeshes[i].pTransform.localPosition.x - tStepSpeed, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
						
						if ( pMeshes[i].pTransform.localPosition.x < -clGameRefs.pMainCamera.pScript.pViewSize.pWidth )
						{
							float tX = 0;
							if ( i == 0 )
							{
								// First.
								float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[pMeshes.Length - 1] / 2 + cDISTANCE_MESHES;
								tX = Mathf.Abs( pMeshes[pMeshes.Length - 1].pTransform.localPosition.x ) + tDistance - tStepSpeed;
							}
							else
							{
								float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[i - 1] / 2 + cDISTANCE_MESHES;
								tX = Mathf.Abs( pMeshes[i - 1].pTransform.localPosition.x ) + tDistance;
							}
							
							pMeshes[i].pTransform.localPosition = new Vector3( tX, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
						}
					}
					
					// Clearing both timers starts the next pause, so motion and pause keep
					// alternating.
					if ( pMove.pTime >= pMove.pDuration )
					{
						pMove.pTime = 0;
						pMove.pDelay.pTime = 0;
					}
				}
				break;
				
			case clMonoBase.enDirection.Right:
				// Mirror of the left step, scrolling toward positive x with the same wrap rule.
				if ( pMove.pDelay.pTime < pMove.pDelay.pDuration )
				{
					pMove.pDelay.pTime += Time.deltaTime;	
				}
				else
				{
					pMove.pTime += Time.deltaTime;
					float tStepSpeed = pMove.pSpeed * Time.deltaTime;
					for ( int i = 0; i < pMeshes.Length; i++ )
					{
						pMeshes[i].pTransform.localPosition = new Vector3( pMeshes[i].pTransform.localPosition.x + tStepSpeed, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
						
						if ( pMeshes[i].pTransform.localPosition.x > clGameRefs.pMainCamera.pScript.pViewSize.pWidth )
						{
							float tX = 0;
							if ( i == 0 )
							{
								// First.
								float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[pMeshes.Length - 1] / 2 + cDISTANCE_MESHES;
								tX = -( Mathf.Abs( pMeshes[pMeshes.Length - 1].pTransform.localPosition.x ) + tDistance - tStepSpeed );
							}
							else
							{
								float tDistance = cMESH_SIZE[i] / 2 + cMESH_SIZE[i - 1] / 2 + cDISTANCE_MESHES;
								tX = -( Mathf.Abs( pMeshes[i - 1].pTransform.localPosition.x ) + tDistance );
							}
							
							pMeshes[i].pTransform.localPosition = new Vector3( tX, pMeshes[i].pTransform.localPosition.y, pMeshes[i].pTransform.localPosition.z );
						}
					}
					
					if ( pMove.pTime >= pMove.pDuration )
					{
						pMove.pTime = 0;
						pMove.pDelay.pTime = 0;
					}
				}				
				break;
			}
			break;
			
		// Spring case: Right eases from pLeft to pRight over pDuration. Left returns with a
		// straight Lerp over a fixed 0.25 seconds, so the return is quicker whenever pDuration is
		// above 0.25.
		case clMonoBase.enMoveType.Spring:
			switch ( pMove.pDirection )
			{
			case clMonoBase.enDirection.Right:
				pMove.pTime += Time.deltaTime;
				
				float tAlpha = pMove.pTime / pMove.pDuration;
				float tLX = Mathf.SmoothStep( pMove.pPositions.pLeft, pMove.pPositions.pRight, tAlpha );
				pTransform.position = new Vector3( tLX, pTransform.position.y, pTransform.position.z );
				
				if ( tAlpha >= 1 )
				{
					pMove.pTime = 0;
					pMove.pDirection = clMonoBase.enDirection.Left;
				}
				break;
				
			case clMonoBase.enDirection.Left:
				pMove.pTime += Time.deltaTime;
				
				// Mathf.Lerp clamps the fraction, so the hazard stops exactly on pLeft before
				// switching back to Right.
				float tAlpha2 = pMove.pTime / 0.25f;
				float tLX2 = Mathf.Lerp( pMove.pPositions.pRight, pMove.pPositions.pLeft, tAlpha2 );
				pTransform.position = new Vector3( tLX2, pTransform.position.y, pTransform.position.z );
				
				if ( tAlpha2 >= 1 )
				{
					pMove.pTime = 0;
					pMove.pDirection = clMonoBase.enDirection.Right;
				}
				break;
			}
			break;
		}
	}
	
	private void Update()
	{
		if ( pEnabled == true && clGameData.pGame.pRunning == true )
		{
			mMoveEX();

			// Below the camera's y minus pAperture.pBottom the object is deactivated, not
			// destroyed.
			if ( pTransform.position.y < ( clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom ) )
				gameObject.SetActive(false);
		}
	}
	#endregion
}
