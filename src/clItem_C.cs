/*
 * Carries a group of meshes along a Dreamteck spline while each one spins. mDefaults stores the
 * settings, chooses the path and move style from the behavior, applies the palette color and lays
 * the meshes out at equal path intervals. Each frame Update either waits for the camera to come
 * within pSettings.pDistActive or moves and spins the meshes. It switches the object off once the
 * item falls below the camera's lower edge.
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
		E
		F
CMS*/
public class clItem_C : clItem {
	
	#region ESTRUCTURES
	/// <summary>
	/// Elements are value types, so every update is written straight into pMeshes[ i ]; a local
	/// copy would not carry the change back.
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
	float								pCamHeightY;
	enPrgCtrl							pPrgCtrl ;
	
	/// <summary>
	/// Scratch holder for the latest spline sample, overwritten on every EvaluatePosition call.
	/// </summary>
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
		
		// The spline computer has to be set by mApplyBehavior before the loop below samples the
		// path.
		mApplyBehavior();
		mChangeMaterial();
		
		float				pathPos	= 0;
		// Equal spacing over 0 to 1. Three meshes start at 0, about 0.333 and about 0.667.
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
			pMeshes[ i ].pDirection	= pMove.pDirection;
			
			pathPos	+= pathStep;
		}
		
		
		// Cached half of the aperture top, used as the offset above the camera y in mActivate.
		pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2 ;
			
		// Starts in the waiting phase only when an activation distance is given; otherwise the
		// item moves from the first frame.
		pPrgCtrl = ( pSettings.pDistActive > 0 ? enPrgCtrl.Activate : enPrgCtrl.Move );
		
		pEnabled = true;
	}
	
	/// <summary>
	/// Maps each behavior A to F to Linear or PingPong, a forward start and a path computer index.
	/// Values outside A to F leave the earlier move and computer in place.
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
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.3f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 8 );
			break;
		case clMonoBase.enBehavior.E:
			mSetMove( clMonoBase.enMoveType.PingPong, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.3f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 9 );
			break;
		case clMonoBase.enBehavior.F:
			mSetMove( clMonoBase.enMoveType.Linear, clMonoBase.enDirection.Forward, new clMonoBase.stPositions( 0, 0, 0, 0 ), new clMonoBase.stDelay( 0, 0 ), 0, 0.1f );
			pFollower.computer = clGameRefs.pPathBox.mGetComputer( 2 );
			break;
			
		}
	}
	
	/// <summary>
	/// Puts the palette material for pColors, cast to int as the index, into slot 0 of each mesh's
	/// renderer. Other slots keep their materials, and the whole array is assigned back.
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
	/// Each mesh advances by deltaTime times pMove.pSpeed in its own direction and is placed at the
	/// matching spline point, with z fixed at 0.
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
					// One subtraction wraps an overrun to the start: 1.04 becomes 0.04.
					if( pMeshes[ i ].pPathPos > 1 )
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
						// Wraps below zero back to the end; -0.02 becomes 0.98.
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
					// Bounces off the end: 1.1 becomes 0.9 and the mesh turns backward.
					if( pMeshes[ i ].pPathPos >= 1 )
					{
						pMeshes[ i ].pPathPos	= 1 - ( pMeshes[ i ].pPathPos - 1 ) ;
						pMeshes[ i ].pDirection	= clMonoBase.enDirection.Backward;
					}
					pMeshPos = pFollower.EvaluatePosition( pMeshes[ i ].pPathPos );
					pMeshes[ i ].pTransform.localPosition	= new Vector3( pMeshPos.x, pMeshPos.y, 0 );
					break;
				case clMonoBase.enDirection.Backward:
					pMeshes[ i ].pPathPos	-= Time.deltaTime * pMove.pSpeed ;
					if( pMeshes[ i ].pPathPos <= 0 )
					{
						// Bounces off the start: -0.05 becomes 0.05 and the mesh turns forward
						// again.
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
		// One shared angle step per frame keeps all meshes rotating together about their local z
		// axis.
		float	deltaAngle	= cMESH_SPIN_SPEED * Time.deltaTime ;
		for( int i=0; i<pMeshes.Length; i++ )
		{
			pMeshes[ i ].pAngle		+= deltaAngle;
			pMeshes[ i ].pTransform.localRotation	= Quaternion.Euler( new Vector3( 0, 0, pMeshes[ i ].pAngle) );
		}
	}
	
	void						mActivate()
	{
		// For example, with camera y 0, pTop 10 (offset 5) and pDistActive 2, the item switches to
		// Move once its y is 7 or lower.
		if( pTransform.position.y - ( clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY ) <= pSettings.pDistActive )
		{
			pPrgCtrl	= enPrgCtrl.Move ;
		}
	}
	
	void						mDisable()
	{
		// The item is hidden once its origin is lower than the camera y minus the aperture bottom.
		if( pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom )
		{
			gameObject.SetActive( false ) ;
		}
	}
	
	void Update()
	{
		// Gated on pEnabled and the running game. The item waits in Activate, then moves, spins
		// and checks deactivation each frame.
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
