/*
 * Sets up one hazard from its spawn data and then moves and turns it each frame using the base
 * class helpers. mDefaults stores the spawn values, places and tilts the transform, and recentres
 * the child mesh. It then runs the base set-up calls and the behavior switch, and sets pEnabled
 * last. Update does nothing until pEnabled is true and the game is running. After that it advances
 * move and rotation and deactivates the object once it falls below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_A : clHazard
{
	#region Public Methods
	public override void mDefaults( int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors )
	{
		pType = aType;
		pID = aID;
		pAngle = aAngle;
		pBehavior = aBehavior;
		pSettings = aSettings;
		pColors = aColors;

		// Rotation is about z only, so aAngle tilts the hazard within the 2D play plane.
		pTransform.position = aPosition;
		pTransform.rotation = Quaternion.Euler( new Vector3( 0, 0, pAngle ) );
		
		// The child mesh goes back to the parent's origin with no rotation, so any offset left on
		// it does not add to the new placement.
		pMesh.localPosition = Vector3.zero;
		pMesh.localRotation = Quaternion.identity;
		
		mSetMove();
		mSetRotate();
		mSetMorph();
		// The behavior switch runs after the three base set-up calls, so its settings are applied
		// last.
		mApplyBehavior();
		
		mChangeMaterial( 0, 1 );

		pEnabled = true;
	}
	#endregion
	
	#region Private Methods
	private void mApplyBehavior()
	{
		// C and D pair a side-to-side move with a rotation and pass 1.5 where A and B pass 0.75.
		// Behaviors not listed set nothing here.
		switch ( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Right, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0.75f, 0 );
			break;
			
		case clMonoBase.enBehavior.B:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0.75f, 0 );
			break;
			
		case clMonoBase.enBehavior.C:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Right, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 1.5f, 0 );
			mSetRotation( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.CW, new clMonoBase.stAngle( 0, 1440 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 1.5f, 0 );
			break;
			
		case clMonoBase.enBehavior.D:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 1.5f, 0 );
			mSetRotation( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.CCW, new clMonoBase.stAngle( 0, 1440 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 1.5f, 0 );
			break;
			
		case clMonoBase.enBehavior.E:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Down, new clMonoBase.stPositions( 0, 0, 2, -2 ), new clMonoBase.stDelay( 0, 0 ), 0.75f, 0 );
			break;
			
		case clMonoBase.enBehavior.F:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Up, new clMonoBase.stPositions( 0, 0, 2, -2 ), new clMonoBase.stDelay( 0, 0 ), 0.75f, 0 );
			break;
			
		case clMonoBase.enBehavior.G:
			mSetRotation( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.CW, new clMonoBase.stAngle( 0, 0 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0, 720 );
			break;
			
		case clMonoBase.enBehavior.H:
			mSetRotation( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.CCW, new clMonoBase.stAngle( 0, 0 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0, 720 );
			break;
		}
	}
	
	private void Update()
	{
		if ( pEnabled == true && clGameData.pGame.pRunning == true )
		{
			mMove();
			mRotate();
			
			// Despawn test example: with the camera at y 20 and pBottom 6, the hazard is
			// deactivated, not destroyed, once its y drops below 14.
			if ( pTransform.position.y < ( clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom ) )
				gameObject.SetActive(false);
		}
	}
	#endregion
}
