/*
 * Platform with top anchor 27: mDefaults stores type, ID and colors, places it through the shared
 * depth stacking, applies the background material and enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class clPlatform_A : clPlatform
{
	// CONST

	private const float cTOP_ANCHOR   = 27.0f;
	private const float cTOP_EDGE     = 30.0f;
	
	public override void mDefaults(int       aType,
								   int       aID,
	                               Vector3   aPosition,
								   enColors  aColors)
	{
		pType = aType;
        pID = aID;
		pColors = aColors;

		mSetPosition(aPosition);
		mChangeMaterial();

		pEnabled = true;
	}

	// Use this for initialization
	private void Start () 
	{
		 pTopAnchor = cTOP_ANCHOR;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if (pEnabled)
		{
			// With camera y 100 and aperture bottom 40, a platform at y 49 gives 79 < 80 and is
			// deactivated.
			if (pTransform.position.y + cTOP_EDGE < clGameRefs.pMainCamera.pTransform.position.y - (clGameRefs.pMainCamera.pScript.pAperture.pBottom / 2.0f))
			{
                gameObject.SetActive(false);
            }
        }
	}
}
