/*
 * Sets up a hazard that only rotates. mDefaults stores the spawn values, places and tilts it, runs
 * the base set-up calls and then picks a spin direction. Update turns it each frame while it is
 * enabled and the game runs, and switches it off once it drops below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_B : clHazard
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
		pTransform.rotation = Quaternion.Euler( new Vector3( 0, 0, aAngle ) );

		mSetMove();
		mSetRotate();
		mSetMorph();
		mSetBehavior();
		
		mChangeMaterial( 1, 0 );
		
		pEnabled = true;
	}
	#endregion
	
	#region Private Methods
	private void mSetBehavior()
	{		
		// Only A and B set a spin, clockwise or counter-clockwise. Any other behavior sets nothing
		// here.
		switch ( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetRotation( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.CW, new clMonoBase.stAngle( 0, 0 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0, 180 );
			break;

		case clMonoBase.enBehavior.B:
			mSetRotation( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.CCW, new clMonoBase.stAngle( 0, 0 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0, 180 );
			break;
		}
	}	
	
	private void Update()
	{
		if ( pEnabled == true && clGameData.pGame.pRunning == true )
		{
			// Only mRotate runs here, so a move setting would have no effect on this hazard.
			mRotate();
			
			if ( pTransform.position.y < ( clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom ) )
				gameObject.SetActive(false);
		}
	}
	#endregion
}
