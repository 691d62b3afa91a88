/*
 * Moves a set of meshes along a Dreamteck spline and spins each one. mDefaults picks the spline
 * and move style from the behavior, recolors every mesh and spaces the meshes evenly along the
 * path. Update then waits until the camera is close enough, if pSettings.pDistActive is positive.
 * After that it advances each mesh every frame, wrapping or ping-ponging along the path, spins it,
 * and deactivates the GameObject once the item drops below the camera's view.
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
		E
		F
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
		Orange
		Red
[EnumAs_string_Values_byte[SelColors]]
		Null
		White
		Orange
		Red
[Def_EnumAs_string_Values_byte[DefBehavior,n=A]]
		Null
		A
		B
		C
		D
		E
		F
[Def_string_byte]   
		_ColorOrange
CMS*/
public class clItem_B : clItem {
	
	#region ESTRUCTURES
	/// <summary>
	/// pMeshes holds these structs by value, so the code writes fields through pMeshes[ i ]
	/// directly. Copying an element into a local and changing the local would lose the update.
	/// </summary>
	[System.Serializable]
	public struct  stMeshes  {
		public Transform			pTransform;
		public Renderer				pRenderer;
		[HideInInspector]
		public double					pPathPos;
		[HideInInspector]
		public float					pAngle;
		[HideInInspector]
		public clMonoBase.enDirection	pDirection;
	}
	
	
	#endregion
	#region ENUMERATORS
	private enum enPrgCtrl : int {
		Null = 0,
		Activate ,
		Move ,
	}
	#endregion
	#region FIELDS
	/// <summary>
	/// Half of the camera aperture's top value, cached once in mDefaults; mActivate adds it to the
	/// camera y.
	/// </summary>
	float								pCamHeightY;
	enPrgCtrl							pPrgCtrl ;
	

	Vector3								pMeshPos ;
	public stMeshes[]					pMeshes ;
	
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
		
		// mApplyBehavior must run before the placement loop, because it assigns
		// pFollower.computer, which EvaluatePosition reads below.
		mApplyBehavior();
		mChangeMaterial();
		
		float				pathPos	= 0;
		// Spreads the meshes evenly over the path's 0 to 1 range. With four meshes they start at
		// 0, 0.25, 0.5 and 0.75.
		float				pathStep	= 1f/pMeshes.Length;
		
		pMeshPos = Vector3.zero;
		for( int i=0; i<pMeshes.Length; i++ )
		{
			pMeshPos = pFollower.EvaluatePosition( pathPos );
			
			pMeshes[ i ].pTransform.gameObject.SetActive( true );
			
			pMeshes[ i ].pTransform.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y,0 );
			pMeshes[ i ].pTransform.localRotation	= Quaternion.identity;
			
			pMeshes[ i ].pPathPos	= pathPos;
			
			pMeshes[ i ].pAngle		= 0;
			// Every mesh takes the move direction, but its start position comes from the even
			// spacing whatever that direction is.
			pMeshes[ i ].pDirection	= pMove.pDirection;
			
			pathPos	+= pathStep;
		}
		
		
		pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2 ;
			
		// A positive pDistActive holds the item still until mActivate finds the camera close
		// enough. Zero or less starts it moving at once.
		pPrgCtrl = ( pSettings.pDistActive > 0 ? enPrgCtrl.Activate : enPrgCtrl.Move );
		
		pEnabled = true;
	}
	
	/// <summary>
	/// Each behavior A to F pairs a move style with a spline computer fetched by index from
	/// clGameRefs.pPathBox. Any other value, Null included, matches no case, so pFollower.computer
	/// and the move set by mSetMove() stay as they were.
	/// </summary>
	void						mApplyBehavior()
	{
		switch( pBehavior )
		{
		case clMonoBase.enBehavior.A:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.3f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 6 );
			break;
		case clMonoBase.enBehavior.B:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.3f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 7 );
			break;
		case clMonoBase.enBehavior.C:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.3f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 15 );
			break;
		case clMonoBase.enBehavior.D:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.4f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 8 );
			break;
		case clMonoBase.enBehavior.E:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.3f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 9 );
			break;
		case clMonoBase.enBehavior.F:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.4f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 16 );
			break;
			
		}
	}
	
	/// <summary>
	/// Reassigning the materials array is needed because Renderer.sharedMaterials returns a copy;
	/// editing the copy alone changes nothing.
	/// </summary>
	void						mChangeMaterial()
	{
		for( int i=0; i<pMeshes.Length; i++ )
		{
			Material[]				materials	= pMeshes[ i ].pRenderer.sharedMaterials ;
			
			materials[ 0 ]		= clGameRefs.pColorPalette.mGetMaterialItem( (int) pColors );
			
			pMeshes[ i ].pRenderer.sharedMaterials = materials;
		}
	}
	
	/// <summary>
	/// Advances each mesh's own path position by deltaTime times pMove.pSpeed, then places the mesh
	/// at the spline point for that position. Only x and y are kept, so the mesh stays at local z
	/// 0.
	/// </summary>
	void						mMove()
	{
		switch( pMove.pType )
		{
		case clMonoBase.enMoveType.Linear:
			for( int i=0; i<pMeshes.Length; i++ )
			{
				switch( pMeshes[ i ].pDirection )
				{
				case clMonoBase.enDirection.Forward:
					pMeshes[ i ].pPathPos	+= Time.deltaTime * pMove.pSpeed ;
					// Wraps past the end back to the start with a single subtraction, so 1.07
					// becomes 0.07. This holds while one frame's step stays under 1.
					if( pMeshes[ i ].pPathPos > 1f )
					{
						pMeshes[ i ].pPathPos	= pMeshes[ i ].pPathPos - 1 ;
					}
					pMeshPos = pFollower.EvaluatePosition( pMeshes[ i ].pPathPos );
					pMeshes[ i ].pTransform.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
					break;
				case clMonoBase.enDirection.Backward:
					pMeshes[ i ].pPathPos	-= Time.deltaTime * pMove.pSpeed ;
					if( pMeshes[ i ].pPathPos < 0 )
					{
						// Wraps below zero back to the end, keeping the overshoot; -0.05 becomes
						// 0.95.
						pMeshes[ i ].pPathPos	= pMeshes[ i ].pPathPos + 1 ;
					}
					pMeshPos = pFollower.EvaluatePosition( pMeshes[ i ].pPathPos );
					pMeshes[ i ].pTransform.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
					break;
				}
			}
			break;
		case clMonoBase.enMoveType.PingPong:
			for( int i=0; i<pMeshes.Length; i++ )
			{
				switch( pMeshes[ i ].pDirection )
				{
				case clMonoBase.enDirection.Forward:
					pMeshes[ i ].pPathPos	+= Time.deltaTime * pMove.pSpeed ;
					// Reflects the overshoot back from the end and reverses direction: 1.03
					// becomes 0.97 and the mesh heads backward.
					if( pMeshes[ i ].pPathPos >= 1f )
					{
						pMeshes[ i ].pPathPos	= 1f - ( pMeshes[ i ].pPathPos - 1 ) ;
						pMeshes[ i ].pDirection	= clMonoBase.enDirection.Backward;
					}
					pMeshPos = pFollower.EvaluatePosition( pMeshes[ i ].pPathPos );
					pMeshes[ i ].pTransform.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
					break;
				case clMonoBase.enDirection.Backward:
					pMeshes[ i ].pPathPos	-= Time.deltaTime * pMove.pSpeed ;
					if( pMeshes[ i ].pPathPos <= 0f )
					{
						// Mirrors a position below zero back into range and turns the mesh
						// forward: -0.02 becomes 0.02.
						pMeshes[ i ].pPathPos	= Mathf.Abs( (float) pMeshes[ i ].pPathPos ) ;
						pMeshes[ i ].pDirection	= clMonoBase.enDirection.Forward;
					}
					pMeshPos = pFollower.EvaluatePosition( pMeshes[ i ].pPathPos );
					pMeshes[ i ].pTransform.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
					break;
				}
			}
			break;
		}
	}
	
	void						mMeshSpin()
	{
		// Every mesh gets the same angle step, and all start at angle 0 in mDefaults, so they spin
		// in step.
		float	deltaAngle	= cMESH_SPIN_SPEED * Time.deltaTime ;
		for( int i=0; i<pMeshes.Length; i++ )
		{
			pMeshes[ i ].pAngle		+= deltaAngle;
			pMeshes[ i ].pTransform.localRotation	= Quaternion.Euler( new Vector3( 0, 0, pMeshes[ i ].pAngle) );
		}
	}
	
	void						mActivate()
	{
		// The item activates once its y is no more than pDistActive above the camera y plus
		// pCamHeightY. For example, with camera y 10, pTop 8 (pCamHeightY 4) and pDistActive 3,
		// that means item y 17 or lower.
		if( pTransform.position.y - ( clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY ) <= pSettings.pDistActive )
		{
			pPrgCtrl	= enPrgCtrl.Move ;
		}
	}
	
	void						mDisable()
	{
		// Deactivates the item once its own origin falls below the camera y minus the aperture's
		// bottom value.
		if( pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom )
		{
			gameObject.SetActive( false ) ;
		}
	}
	
	void Update()
	{
		if( pEnabled && clGameData.pGame.pRunning )
		{
			// Nothing happens until mDefaults sets pEnabled and while the game is not running. The
			// Activate phase only checks distance. The Move phase moves and spins the meshes, then
			// checks the item's position for deactivation.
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
