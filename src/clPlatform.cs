/*
 * Base for platform pieces: it swaps the first shared material for the palette's background
 * material, stacks platforms in depth and returns a fixed top anchor per type. pPrevious and
 * pCurrent are static, so every platform shares them and the call order decides depth.
 */
using UnityEngine;
using UnityEngine.UI;

public class clPlatform : clMonoBase
{
	protected float pTopAnchor;

	protected static Transform pPrevious;
	protected static Transform pCurrent;

	public Renderer     pRenderer;
	public MeshFilter   pMeshFilter;

	private static readonly float[] cANCHORS =
	{
		27.0f, 28.0f, 28.0f, 29.0f, 29.0f, 29.0f
	};

	protected void mGetTopPoints()
	{
		float   TMP_UpperPoint;
		float   TMP_LowerPoint;

		Vector3[] TMP_Vertexes = pMeshFilter.mesh.vertices;
		TMP_UpperPoint = 0.0f;
		TMP_LowerPoint = 0.0f;

		for (int i = 0; i < TMP_Vertexes.Length; i++)
		{
			if (TMP_Vertexes[i].y > TMP_UpperPoint)
			{
				TMP_LowerPoint = TMP_UpperPoint;
				TMP_UpperPoint = TMP_Vertexes[i].y;
			}

			if (TMP_Vertexes[i].y < TMP_UpperPoint && TMP_Vertexes[i].y > TMP_LowerPoint)
			{
				TMP_LowerPoint = TMP_Vertexes[i].y;
			}
		}

		Debug.Log("vID: " + pID + " Edge: " + TMP_UpperPoint + " Anchor: " + TMP_LowerPoint);
	}

	protected void mChangeMaterial()
	{
		Material[] TMP_SharedMtrlBg = pRenderer.sharedMaterials;

		TMP_SharedMtrlBg[0] = clGameRefs.pColorPalette.mGetMaterialBackground();

		pRenderer.sharedMaterials = TMP_SharedMtrlBg;
	}

	/// <summary>
	/// The newest platform goes to z 1.1 and the one before it drops to 1.0; the first platform
	/// placed goes straight to 1.0.
	/// </summary>
	protected void mSetPosition(Vector3 aPosition)
	{
		if (pCurrent == null)
		{
			pTransform.position = new Vector3(aPosition.x, aPosition.y, 1.0f);
			pCurrent            = pTransform;
		}
		else
		{
			pPrevious = pCurrent;
			pPrevious.position = new Vector3(pPrevious.position.x, pPrevious.position.y, 1.0f);
			pTransform.position = new Vector3(aPosition.x, aPosition.y, 1.1f);
			pCurrent            = pTransform;
		}
	}

	/// <summary>
	/// aID outside 0 to 5 throws, since cANCHORS has six entries.
	/// </summary>
	public static float mGetTopAnchorPoint(int aID)
	{
		return cANCHORS[aID];
	}
}
