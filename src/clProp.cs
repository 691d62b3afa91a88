using UnityEngine;
using UnityEngine.UI;

public class clProp : clMonoBase
{
	// STRUCTS

	[System.Serializable]
	public struct stMesh
	{
		public Transform   pTransform;
		public MeshRenderer pRenderer;
	}

	//-----------------------------------------------------------------------------

	// VARS

	protected float pAngle;

	// Mesh

	public stMesh pMesh;	
	
	//-----------------------------------------------------------------------------

	// Change mesh material

	protected void mChangeMaterial(int aA, int aB)
	{
		// Renderer.sharedMaterials returns a copy, so the array must be assigned back for the change
		// to take effect.
		Material[] TMP_Material = pMesh.pRenderer.sharedMaterials;

		TMP_Material[aA] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
		TMP_Material[aB] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);

		pMesh.pRenderer.sharedMaterials = TMP_Material;
	}
}
