/*
 * Prop that places its outer transform at the given angle and may spin an inner mesh. mDefaults
 * stores the settings, resets the mesh rotation, runs the base setup calls, chooses a spin from
 * the behavior and sets two colors. While the game runs, Update advances the spin and deactivates
 * the prop once it is far enough below the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class clProp_B : clProp
{
	public override void mDefaults(int             aType,
								   int             aID,
								   Vector3         aPosition,
								   float           aAngle,
								   clMonoBase.enBehavior      aBehavior,
								   clMonoBase.stSettings      aSettings,
								   clMonoBase.enColors        aColors)
	{
		pType     = aType;
		pID       = aID;
		pAngle    = aAngle;
		pBehavior = aBehavior;
		pSettings = aSettings;
		pColors   = aColors;

		pTransform.position          = aPosition;
		pTransform.rotation          = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));
		pMesh.pTransform.localRotation = Quaternion.identity;

		mSetMove();
		mSetRotate();
		mSetMorph();
		mApplyBehavior();

		// Material slot 1 receives color A and slot 0 color B from the palette.
		mChangeMaterial(1 , 0);

		// Clears pAngle after it set the outer rotation, so it now counts only the inner spin.
		pAngle = 0.0f;

		pEnabled = true;
	}

	/// <summary>
	/// A maps to clockwise and B to counterclockwise at rate 180; any other behavior skips the
	/// call.
	/// </summary>
	private void mApplyBehavior()
	{
		switch (pBehavior)
        {
			case enBehavior.A :
                mSetRotation(enMoveType.Linear,
                             enDirection.CW,
                             new stAngle(0.0f, 0.0f),
                             new stRadius(0.0f, 0.0f),
                             new stDelay(0.0f, 0.0f),                             
                             0.0f,
                             0.0f,
                             180.0f);
                break;
			case enBehavior.B :
                mSetRotation(enMoveType.Linear,
                             enDirection.CCW,
                             new stAngle(0.0f, 0.0f),
                             new stRadius(0.0f, 0.0f),
							 new stDelay(0.0f, 0.0f),                             
                             0.0f,
                             0.0f,
                             180.0f);
                break;
		}
	}

	/// <summary>
	/// The angle grows by speed times deltaTime, e.g. 180 at 0.05 s gives 9 degrees. Clockwise uses
	/// the negated angle since positive z turns counterclockwise; only Linear motion is handled.
	/// </summary>
	protected void mRotate()
	{
		switch (pRotation.pMoveType)
		{
			case enMoveType.Linear :

				float TMP_Angle = pRotation.pSpeed * Time.deltaTime;

				pAngle += TMP_Angle;

				switch (pRotation.pDirection)
				{
					case enDirection.CW :
						pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -pAngle));
						
						break;

					case enDirection.CCW :
						pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));
						
						break;
				}
				break;
		}
	}

	// Update is called once per frame
	private void Update () 
	{
		if (pEnabled && clGameData.pGame.pRunning)
		{
			mRotate();

			// For camera y 100 and aperture bottom 40, the prop is deactivated once its y drops
			// below 60.
			if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
			{
                gameObject.SetActive(false);
            }
		}
	}
}
