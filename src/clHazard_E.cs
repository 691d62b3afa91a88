/*
 * Sets up a hazard that either slides or spins, depending on its behavior, and advances it each
 * frame through mMove and mRotate. mDefaults stores the spawn values, tilts the transform by
 * aAngle, recentres the child mesh, runs the base set-up calls and the behavior switch, and sets
 * pEnabled last. mMoveEX eases x back and forth for PingPong. Update deactivates the object once
 * it falls below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_E : clHazard
{
	#region Public Methods
	public override void mDefaults( int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors )
	{
		pType = aType;
		pID = aID;
		pBehavior = aBehavior;
		pSettings = aSettings;
		pColors = aColors;
		
		pTransform.position = aPosition;
		pTransform.rotation = Quaternion.Euler( new Vector3( 0, 0, aAngle ) );
		
		pMesh.localRotation = Quaternion.identity;		
		pMesh.localPosition = Vector3.zero;

		mSetMove();
		mSetRotate();
		mSetMorph();
		mApplyBehavior();
		
		mChangeMaterial( 0, 1 );
		
		pEnabled = true;
	}
	#endregion
	
	#region Private Methods
	private void mApplyBehavior()
	{
		// A and B slide between -2 and 2. C and D use the one-sided vertical pairs (2, 0) and (0,
		// 2). E and F only spin, clockwise or counter-clockwise. Other behaviors add nothing.
		switch ( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Right, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 1, 0 );
			break;
			
		case clMonoBase.enBehavior.B:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 1, 0  );
			break;
			
		case clMonoBase.enBehavior.C:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Up, new clMonoBase.stPositions( 0, 0, 2, 0 ), new clMonoBase.stDelay( 0, 0 ), 0.5f, 0 );
			break;
			
		case clMonoBase.enBehavior.D:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Down, new clMonoBase.stPositions( 0, 0, 0, 2 ), new clMonoBase.stDelay( 0, 0 ), 0.5f, 0  );
			break;
			
		case clMonoBase.enBehavior.E:
			mSetRotation( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.CW, new clMonoBase.stAngle( 0, 0 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0, 180 );
			break;
			
		case clMonoBase.enBehavior.F:
			mSetRotation( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.CCW, new clMonoBase.stAngle( 0, 0 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0, 180 );
			break;
		}
	}
	
	/// <summary>
	/// Eases x between pLeft and pRight over pDuration, and flips pDirection and clears pTime
	/// whenever the fraction reaches 1. The Linear and Step cases do nothing.
	/// </summary>
	private void mMoveEX()
	{
		switch ( pMove.pType )
		{
		case clMonoBase.enMoveType.Linear:
			break;
			
		case clMonoBase.enMoveType.PingPong:
			switch ( pMove.pDirection )
			{
			case clMonoBase.enDirection.Right:
				pMove.pTime += Time.deltaTime;
				
				// Mathf.SmoothStep clamps the fraction to the range 0 to 1, so a frame that
				// overshoots lands exactly on the end. Example: with pLeft -2, pRight 2 and
				// pDuration 1, a pTime of 0.5 gives x = 0. Speed peaks mid-sweep and is zero at
				// both ends.
				float tAlpha = pMove.pTime / pMove.pDuration;
				float tX = Mathf.SmoothStep( pMove.pPositions.pLeft, pMove.pPositions.pRight, tAlpha );
				// x is written as an absolute world value, so the sweep is fixed in world space
				// and does not centre on the spawn x.
				pTransform.position = new Vector3( tX, pTransform.position.y, pTransform.position.z );
				
				if ( tAlpha >= 1 )
				{
					pMove.pTime = 0;
					pMove.pDirection = clMonoBase.enDirection.Left;
				}
				break;
				
			case clMonoBase.enDirection.Left:
				pMove.pTime += Time.deltaTime;
				
				float tAlpha2 = pMove.pTime / pMove.pDuration;
				float tX2 = Mathf.SmoothStep( pMove.pPositions.pRight, pMove.pPositions.pLeft, tAlpha2 );
				pTransform.localPosition = new Vector3( tX2, pTransform.position.y, pTransform.position.z );
				
				if ( tAlpha2 >= 1 )
				{
					pMove.pTime = 0;
					pMove.pDirection = clMonoBase.enDirection.Right;	
				}
				break;
			}
			break;
			
		case clMonoBase.enMoveType.Step:
			break;
		}
	}
	
	private void Update()
	{
		if ( pEnabled == true && clGameData.pGame.pRunning == true )
		{
			mMove();
			mRotate();
			
			if ( pTransform.position.y < ( clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom ) )
				gameObject.SetActive(false);
		}
	}
	#endregion
}
