/*
 * Drives a two-mesh enemy whose halves slide apart and back together along local x without
 * stopping. Each leg lasts 0.5 s and eases between the closed offsets in cCLOSE_POSITION and the
 * open offsets in cOPEN_POSITION. pState names the end that the current leg starts from. mDefaults
 * puts both halves in the closed position and picks the starting stage. Update then waits in
 * Activate until the camera is near, calls mMove every frame and hides the object once it falls
 * below the camera.
 */
using UnityEngine;

public class clEnemy_I : clEnemy
{
    private enum enPrgCtrl
    {
        Null,
        Activate,
        Move
    }
    /// <summary>
    /// Close means the halves are moving out from the closed offsets; Open means they are moving
    /// back in.
    /// </summary>
    private enum enState
    {
        Null,
        Open,
        Close
    }
    public stMesh[] pMeshes;
    // Camera
    private float pCamHeightY;
    // Programme Control
    private enPrgCtrl pPrgCtrl;
    private enState pState;
    // Time
    private float pTime;

    /// <summary>
    /// Local x offsets per mesh index, so pMeshes can hold at most two meshes.
    /// </summary>
    private readonly float[] cCLOSE_POSITION = new float[] { -0.3f, 0.3f };
    private readonly float[] cOPEN_POSITION = new float[] { -2f, 2f };

    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
    {
        pType = aType;
        pID = aID;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;

        // Transform Transform
        pTransform.position = aPosition;
        pTransform.rotation = Quaternion.Euler(new Vector3(0, 0, aAngle));
        // Mesh Transform
        for (int a = 0; a < pMeshes.Length; a++)
        {
            // Both halves start at their closed offsets, which matches the Close state set below,
            // so the first leg opens them without a jump.
            pMeshes[a].pTransform.localPosition = new Vector3(cCLOSE_POSITION[a], 0, 0);
            pMeshes[a].pTransform.localRotation = Quaternion.identity;
        }

        // Move
        mSetMove();
        // Rotate
        mSetRotate();

        // Color
        mChangeMaterial();
        // Time
        pTime = 0;
        // Camera
        pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2;
        // State
        pState = enState.Close;
        //  Programme Control
        pPrgCtrl = (pSettings.pDistActive > 0) ? enPrgCtrl.Activate : enPrgCtrl.Move;
        //  Enabled
        pEnabled = true;
    }

    /// <summary>
    /// Color A goes to slot 1 and color B to slot 0 of every mesh, and the edited array is assigned
    /// back so the renderer picks it up.
    /// </summary>
    private void mChangeMaterial()
    {
        for (int a = 0; a < pMeshes.Length; a++)
        {
            // Mesh
            Material[] _Materials = pMeshes[a].pRenderer.sharedMaterials;
            // Mesh Color A
            _Materials[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
            // Mesh Color B
            _Materials[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);
            // Mesh
            pMeshes[a].pRenderer.sharedMaterials = _Materials;
        }
    }

    /// <summary>
    /// Switches to Move once the enemy's y is no more than pDistActive above the camera's y plus
    /// the cached half of pAperture.pTop.
    /// </summary>
    private void mActivate()
    {
        // Activation Distance
        if (pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY) <= pSettings.pDistActive)
        {
            pPrgCtrl = enPrgCtrl.Move;
        }
    }
    /// <summary>
    /// Hides the object once it is below the camera's y minus pAperture.pBottom; Unity does not
    /// call Update on an inactive object, so the enemy stops there.
    /// </summary>
    private void mDisable()
    {
        // Disable
        if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both halves share one timer and one alpha, so they always mirror each other.
    /// </summary>
    private void mMove()
    {
        switch (pState)
        {
            case enState.Close:
                pTime += Time.deltaTime;
                // At 0.25 s alpha is 0.5 and SmoothStep gives the midpoint: mesh 0 at -1.15 and
                // mesh 1 at 1.15.
                float _Alpha = pTime / 0.5f;
                for (int a = 0; a < pMeshes.Length; a++)
                {
                    float newX = Mathf.SmoothStep(cCLOSE_POSITION[a], cOPEN_POSITION[a], _Alpha);
                    pMeshes[a].pTransform.localPosition = new Vector3(newX, pMeshes[a].pTransform.localPosition.y, pMeshes[a].pTransform.localPosition.z);
                }
                if (_Alpha >= 1)
                {
                    // Keeps the overshoot in seconds; a frame ending at 0.56 s starts the next leg
                    // at 0.06 s.
                    pTime -= 0.5f;
                    pState = enState.Open;
                }
                break;
            case enState.Open:
                pTime += Time.deltaTime;
                _Alpha = pTime / 0.5f;
                for (int a = 0; a < pMeshes.Length; a++)
                {
                    float newX = Mathf.SmoothStep(cOPEN_POSITION[a], cCLOSE_POSITION[a], _Alpha);
                    pMeshes[a].pTransform.localPosition = new Vector3(newX, pMeshes[a].pTransform.localPosition.y, pMeshes[a].pTransform.localPosition.z);
                }
                if (_Alpha >= 1)
                {
                    // The closing leg carries its overshoot in the same way, so small overshoots
                    // do not add up across cycles.
                    pTime -= 0.5f;
                    pState = enState.Close;
                }
                break;
        }
    }

    /// <summary>
    /// While the enemy waits in Activate, the halves stay closed and pTime does not advance.
    /// </summary>
    private void Update()
    {
        if (pEnabled == true && clGameData.pGame.pRunning == true)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Activate:
                    mActivate();
                    break;
                case enPrgCtrl.Move:
                    mMove();
                    mDisable();
                    break;
            }
        }
    }

    //----------------------------------------------------------------------------------------------------------
    // STRUCT stMesh
    //----------------------------------------------------------------------------------------------------------
    [System.Serializable]
    public struct stMesh
    {
        public Transform pTransform;
        public MeshRenderer pRenderer;
    }
}
