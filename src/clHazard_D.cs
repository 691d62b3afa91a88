/*
 * Sets up a hazard that slides back and forth, and moves it each frame while it is enabled and the
 * game runs. mDefaults stores the spawn values, places and tilts the transform, and recentres the
 * child mesh. It then runs the base set-up calls and the behavior switch, and sets pEnabled last.
 * Update calls only mMove, so no rotation is applied, and it deactivates the object once it drops
 * below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_D : clHazard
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

		pTransform.position = aPosition;
		pTransform.rotation = Quaternion.Euler( new Vector3( 0, 0, pAngle ) );
		
		pMesh.localPosition = Vector3.zero;
		pMesh.localRotation = Quaternion.identity;
		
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
		// A and B use the narrower pair -1.2 and 1.2 with a 0.25 delay. C to F use -2 and 2 with
		// no delay: C and D on the first pair of positions, E and F on the second. Other behaviors
		// set no move.
		switch ( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Right, new clMonoBase.stPositions( -1.2f, 1.2f, 0, 0 ), new clMonoBase.stDelay( 0, 0.25f ), 0.5f, 0 );
			break;
			
		case clMonoBase.enBehavior.B:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -1.2f, 1.2f, 0, 0 ), new clMonoBase.stDelay( 0, 0.25f ), 0.5f, 0 );
			break;
			
		case clMonoBase.enBehavior.C:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Right, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 1, 0 );
			break;
			
		case clMonoBase.enBehavior.D:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Left, new clMonoBase.stPositions( -2, 2, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 1, 0  );
			break;

		case clMonoBase.enBehavior.E:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Up, new clMonoBase.stPositions( 0, 0, 2, -2 ), new clMonoBase.stDelay( 0, 0 ), 1, 0 );
			break;
			
		case clMonoBase.enBehavior.F:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Down, new clMonoBase.stPositions( 0, 0, 2, -2 ), new clMonoBase.stDelay( 0, 0 ), 1, 0  );
			break;
		}
	}
	
	private void Update()
	{
		if ( pEnabled == true && clGameData.pGame.pRunning == true )
		{
			mMove();
			
			if ( pTransform.position.y < ( clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom ) )
				gameObject.SetActive(false);
		}
	}
	#endregion
}
