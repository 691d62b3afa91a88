/*
 * Sets up a rotating hazard from spawn data and turns it each frame while it is enabled and the
 * game runs. mDefaults stores the values, places and tilts the transform, runs the base set-up
 * calls and then the behavior switch, and sets pEnabled last. Update deactivates the object once
 * it falls below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_C : clHazard
{
	#region Public Methods
	public override void mDefaults( int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors  )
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
		
		mChangeMaterial( 1, 0 );
		
		pEnabled = true;
	}
	#endregion
	
	#region Private Methods
	private void mApplyBehavior()
	{
		// A steps clockwise with a delay between steps, while C and D swing with PingPong to 45
		// and -45. B, like any behavior not listed, adds no rotation.
		switch ( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetRotation( clMonoBase.enMoveType.Step, clMonoBase.enDirection.CW, new clMonoBase.stAngle( 0, 180f ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0.5f ), 0, 0.4f, 0 );
			break;
			
		case clMonoBase.enBehavior.B:
			break;
			
		case clMonoBase.enBehavior.C:
			mSetRotation( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.CCW, new clMonoBase.stAngle( 0, 45 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0.3f ), 0, 0.3f, 0 );
			break;
			
		case clMonoBase.enBehavior.D:
			mSetRotation( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.CCW, new clMonoBase.stAngle( 0, -45 ), new clMonoBase.stRadius( 0, 0 ), new clMonoBase.stDelay( 0, 0.25f ), 0, 0.25f, 0 );
			break;
		}
	}
	
	private void Update()
	{
		if ( pEnabled == true && clGameData.pGame.pRunning == true )
		{
			mRotate();
			
			if ( pTransform.position.y < ( clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom ) )
				gameObject.SetActive(false);
		}
	}
	#endregion
}
