/*
 * Drives a two-mesh enemy: mesh 0 bounces up and down under a fixed gravity, and mesh 1 turns half
 * a turn each time mesh 0 lands. mDefaults puts each mesh at its rest height with the launch
 * speed, paints the two meshes with neighbouring palette colors and picks the starting stage.
 * Update waits in Activate until the camera is close, then each frame runs mJump and mRotate
 * through mAction and hides the object once it is below the camera. mJump and mRotate share
 * pRotate: a landing sets its flag, and mRotate clears it when the turn ends.
 */
using UnityEngine;

public class clEnemy_H : clEnemy
{
    private enum enPrgCtrl
    {
        Null,
        Activate,
        Action
    }
    /// <summary>
    /// Turn state for mesh 1: whether a turn is running, how long it has run, and the angle it
    /// started from.
    /// </summary>
    private struct stRotate
    {
        public bool pEnabled;
        public float pTime;
        public float pAngle;
    }
    public stMesh[] pMeshes;
    // Camera
    private float pCamHeightY;
    // Programme Control
    private enPrgCtrl pPrgCtrl;
    // Rotate
    private stRotate pRotate;

    /// <summary>
    /// Gravity in units per second squared and launch speed in units per second; together they make
    /// a bounce rise about 1.84 above the rest height and last about 0.87 s.
    /// </summary>
    private const float cJUMP_GRAVITY = -19.62f;
    private const float cJUMP_FORCE = 8.5f;
    /// <summary>
    /// Rest local y per mesh index; mesh 0 rests at 0.6 and lands back there.
    /// </summary>
    private readonly float[] cDEFAULT_POSITION_Y = new float[] { 0.6f, 0f };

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

        // Move
        mSetMove();
        // Rotate
        mSetRotate();
        // Cleared so no turn is running and the next turn starts from angle 0.
        pRotate = new stRotate();

        // Behavior
        mApplyBehavior();
        // Color
        mChangeMaterial();

        // Mesh Transform
        for (int a = 0; a < pMeshes.Length; a++)
        {
            // Every mesh gets the launch speed, but only mesh 0's force is read by mJump.
            pMeshes[a].pForce = cJUMP_FORCE;
            pMeshes[a].pTransform.localPosition = new Vector3(0, cDEFAULT_POSITION_Y[a], 0);
            pMeshes[a].pTransform.localRotation = Quaternion.identity;
        }

        // Camera
        pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2;
        //  Programme Control
        pPrgCtrl = (pSettings.pDistActive > 0) ? enPrgCtrl.Activate : enPrgCtrl.Action;
        //  Enabled
        pEnabled = true;
    }

    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                break;

        }
    }

    private void mChangeMaterial()
    {
        // Mesh 1 uses the palette index after pColors; for example, index 3 gives mesh 0 color 3
        // and mesh 1 color 4. This array has two entries, so pMeshes can hold at most two meshes.
        int[] _Colors = new int[] { (int)pColors, (int)pColors + 1 };
        for (int a = 0; a < pMeshes.Length; a++)
        {
            // Mesh
            Material[] _Materials = pMeshes[a].pRenderer.sharedMaterials;
            // Mesh Color A
            _Materials[0] = clGameRefs.pColorPalette.mGetMaterialColorA(_Colors[a]);
            // Mesh Color B
            _Materials[1] = clGameRefs.pColorPalette.mGetMaterialColorB(_Colors[a]);
            // Mesh
            pMeshes[a].pRenderer.sharedMaterials = _Materials;
        }
    }

    private void mAction()
    {
        mJump();
        mRotate();
    }
    /// <summary>
    /// Each frame, gravity first lowers the speed and then the new speed moves the mesh, so it
    /// rises from rest on the first frame and slows to a peak before falling.
    /// </summary>
    private void mJump()
    {
        // Gravity
        pMeshes[0].pForce += cJUMP_GRAVITY * Time.deltaTime;
        // Y
        Vector3 _PositionA = pMeshes[0].pTransform.localPosition;
        _PositionA.y += pMeshes[0].pForce * Time.deltaTime;
        // Reaching or passing the rest height counts as a landing: the mesh snaps back to rest,
        // gets the full launch speed again and starts a turn on mesh 1.
        if (_PositionA.y <= cDEFAULT_POSITION_Y[0])
        {
            pRotate.pEnabled = true;
            pMeshes[0].pForce = cJUMP_FORCE;
            _PositionA.y = cDEFAULT_POSITION_Y[0];
        }
        pMeshes[0].pTransform.localPosition = _PositionA;
    }
    /// <summary>
    /// Turns mesh 1 by 180 degrees over 0.5 s with easing, starting from where the last turn ended;
    /// the saved end angle is exactly start plus 180 because SmoothStep clamps.
    /// </summary>
    private void mRotate()
    {
        if (pRotate.pEnabled == true)
        {
            pRotate.pTime += Time.deltaTime;
            float _Alpha = pRotate.pTime / 0.5f;
            float _AngleZ = Mathf.SmoothStep(pRotate.pAngle, pRotate.pAngle + 180, _Alpha);
            pMeshes[1].pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, _AngleZ));
            if (_Alpha >= 1)
            {
                // The timer returns to 0 instead of keeping the extra time, so every turn takes
                // the full 0.5 s.
                pRotate.pTime = 0;
                pRotate.pAngle = _AngleZ;
                pRotate.pEnabled = false;
            }
        }
    }

    /// <summary>
    /// Switches to Action once the enemy's y is no more than pDistActive above the camera's y plus
    /// the cached half of pAperture.pTop.
    /// </summary>
    private void mActivate()
    {
        // Activation Distance
        if (pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY) <= pSettings.pDistActive)
        {
            pPrgCtrl = enPrgCtrl.Action;
        }
    }
    /// <summary>
    /// Hides the object once it is below the camera's y minus pAperture.pBottom.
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
    /// pPrgCtrl decides whether this frame only checks the distance or also animates and checks for
    /// hiding.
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
                case enPrgCtrl.Action:
                    mAction();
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
        [HideInInspector]
        public float pForce;
    }
}
