/*
 * Moves one spinning mesh along a Dreamteck spline, keeping its path position, direction and angle
 * in fields of the item. mDefaults picks the spline and move style from the behavior, places the
 * mesh at the path start and sets the start position from the move direction. Update waits for the
 * camera when an activation distance is set, then moves and spins the mesh each frame. It
 * deactivates the GameObject once the item is below the camera's view.
 */
using UnityEngine;


/*CMS
Include in clGame
[EnumAs_string_Values_byte[Behavior]]
		Null
		A
		B
		C
		D
[EnumAs_string_Values_byte[MoveType]]
		Null
		Linear
		PingPong
[EnumAs_string_Values_byte[Direction]]
		Null
		Forward
		Backward
[EnumAs_string_Values_byte[Colors]]
		Null
		White
		Blue
		Purple
		Red
[EnumAs_string_Values_byte[SelColors]]
		Null
		White
		Blue
		Purple
		Red
[Def_EnumAs_string_Values_byte[DefBehavior,n=A]]
		Null
		A
		B
		C
		D
[Def_string_byte]   
		_ColorPurple
		_ColorRed
CMS*/
public class clItem_D : clItem {
	
	#region ENUMERATORS
	private enum enPrgCtrl : int {
		Null = 0,
		Activate ,
		Move ,
	}
	#endregion
	#region FIELDS
	float								pCamHeightY;
	enPrgCtrl							pPrgCtrl ;
	
	/// <summary>
	/// State of the single mesh: mMeshSpin updates the angle, and mMove updates the direction and
	/// path position.
	/// </summary>
	float								pAngle ;
	clMonoBase.enDirection				pDirection ;
	double								pPathPos;
	

	Vector3								pMeshPos ;
	public Transform					pMesh ;
	public Dreamteck.Splines.SplineFollower	pFollower ;
	#endregion
	#region CORE
	#endregion
	#region MAIN
	public override void mDefaults( int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors )
	{
		pType		= aType;
		pID			= aID;
		pBehavior	= aBehavior;
		pSettings	= aSettings;
		pColors		= aColors;
		
		pTransform.position			= aPosition;
		pTransform.rotation			= Quaternion.Euler( new Vector3( 0, 0, aAngle ) );
		
		mSetMove();
		mSetRotate();
		
		// mApplyBehavior assigns the spline computer that EvaluatePosition( 0 ) samples just
		// below.
		mApplyBehavior();
		
		Vector3		meshPos = pFollower.EvaluatePosition( 0 );
		
		pMesh.gameObject.SetActive( true );
		
		pMesh.localPosition	= new Vector3( meshPos.x, meshPos.y,0 );
		pMesh.localRotation	= Quaternion.identity;
		
		pDirection	= pMove.pDirection;
		// A forward move starts at the path start (0); any other direction starts at the end (1).
		pPathPos	= ( pMove.pDirection == clMonoBase.enDirection.Forward ? 0 : 1 );
		
		pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2 ;
		
		// A positive pDistActive makes the item wait in Activate; zero or less moves it at once.
		pPrgCtrl = ( pSettings.pDistActive > 0 ? enPrgCtrl.Activate : enPrgCtrl.Move );
		
		pEnabled = true;
	}
	
	/// <summary>
	/// Behaviors C and D use the same computer and the same move settings except direction, so D
	/// runs that path in reverse. Values outside A to D match no case.
	/// </summary>
	void						mApplyBehavior()
	{
		switch( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.5f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 6 );
			break;
		case clMonoBase.enBehavior.B:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.5f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 1 );
			break;
		case clMonoBase.enBehavior.C:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.7f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 16 );
			break;
		case clMonoBase.enBehavior.D:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Backward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.7f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 16 );
			break;
		}
	}
	
	void						mMove()
	{
		switch( pMove.pType )
		{
		case clMonoBase.enMoveType.Linear:
			switch( pDirection )
			{
			case clMonoBase.enDirection.Forward:
				// The position advances by deltaTime times pMove.pSpeed; one subtraction wraps it,
				// so 1.06 becomes 0.06.
				pPathPos	+= Time.deltaTime * pMove.pSpeed ;
				if( pPathPos > 1 )
				{
					pPathPos	= pPathPos - 1 ;
				}
				pMeshPos = pFollower.EvaluatePosition( pPathPos );
				pMesh.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
				break;
			case clMonoBase.enDirection.Backward:
				pPathPos	-= Time.deltaTime * pMove.pSpeed ;
				if( pPathPos < 0 )
				{
					// For a negative position, 1 minus its absolute value equals adding 1, so
					// -0.05 gives 0.95.
					pPathPos	= 1 - Mathf.Abs( (float) pPathPos ) ;
				}
				pMeshPos = pFollower.EvaluatePosition( pPathPos );
				pMesh.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
				break;
			}
			break;
		case clMonoBase.enMoveType.PingPong:
			switch( pDirection )
			{
			case clMonoBase.enDirection.Forward:
				pPathPos	+= Time.deltaTime * pMove.pSpeed ;
				if( pPathPos >= 1 )
				{
					// Reflects the overshoot and reverses: 1.08 becomes 0.92.
					pPathPos	= 1 - ( pPathPos - 1 ) ;
					pDirection	= clMonoBase.enDirection.Backward;
				}
				pMeshPos = pFollower.EvaluatePosition( pPathPos );
				pMesh.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
				break;
			case clMonoBase.enDirection.Backward:
				pPathPos	-= Time.deltaTime * pMove.pSpeed ;
				if( pPathPos <= 0 )
				{
					// Mirrors back into range and turns forward: -0.03 becomes 0.03.
					pPathPos	= Mathf.Abs( (float) pPathPos ) ;
					pDirection	= clMonoBase.enDirection.Forward;
				}
				pMeshPos = pFollower.EvaluatePosition( pPathPos );
				pMesh.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
				break;
			}
			
			break;
		}
	}
	
	void						mMeshSpin()
	{
		// The angle keeps accumulating and is applied as a rotation about local z.
		pAngle		+= cMESH_SPIN_SPEED * Time.deltaTime ;
		
		pMesh.localRotation	= Quaternion.Euler( new Vector3( 0, 0, pAngle) );
	}
	
	void						mActivate()
	{
		// The item activates when its y is within pDistActive above the camera y plus pCamHeightY.
		if( pTransform.position.y - ( clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY ) <= pSettings.pDistActive )
		{
			pPrgCtrl	= enPrgCtrl.Move ;
		}
	}
	
	void						mDisable()
	{
		// The item is deactivated once its origin drops below the camera y minus the aperture
		// bottom.
		if( pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom )
		{
			gameObject.SetActive( false ) ;
		}
	}
	
	void Update()
	{
		// Runs only while pEnabled is set and the game runs. Activate checks distance; Move moves,
		// spins, then checks deactivation.
		if( pEnabled && clGameData.pGame.pRunning )
		{
			switch( pPrgCtrl )
			{
			case enPrgCtrl.Activate:
				mActivate();
				break;
			case enPrgCtrl.Move:
				mMove();
				mMeshSpin();
				mDisable();
				break;
			}
		}
	}
	#endregion
}
