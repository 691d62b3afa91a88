/*
 * Drives an enemy made of several meshes that follow one spline in a chain, each mesh starting a
 * fixed gap after the previous one. mDefaults must run first: it stores the spawn data, lets
 * mApplyBehavior pick the path, gap and motion, recolors every mesh and stacks them all at the
 * path start with staggered delays. Update then waits in the Activate state until the camera comes
 * near. After that, each frame moves the meshes, spins them by one shared angle and deactivates
 * the object once it falls below the camera's view.
 */
using UnityEngine;
using Dreamteck.Splines;

public class clEnemy_C : clEnemy
{
    [System.Serializable]
    public struct stMesh
    {
        public Transform pTransform;
        public MeshRenderer pRenderer;
        [HideInInspector]
        public bool pEnabled;
        [HideInInspector]
        public float pTime;
        [HideInInspector]
        public float pDelay;
    }

    private enum enPrgCtrl
    {
        Null = 0,
        Activate,
        Move
    }

    private enPrgCtrl pPrgCtrl;
    
    private float pAngle;

    private float pCamHeightY;
    /// <summary>
    /// Seconds between the start times of neighbouring meshes; mApplyBehavior sets it before
    /// mDefaults builds the delays from it.
    /// </summary>
    private float pCreationGap;
    
    /// <summary>
    /// Added to every evaluated path point in mMove; it is private and only ever set to zero here.
    /// </summary>
    private Vector2 pOffset;

    public SplineFollower   pFollower;
    public stMesh[]         pMeshes;


    #region CUSTOMS
    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
    {
        pType = aType;
        pID = aID;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;

        pTransform.position = aPosition;
        pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, aAngle));

        mSetMove();
        mSetRotate();
        pOffset = Vector2.zero;

        mApplyBehavior();
        mChangeMaterial();

        // Must follow mApplyBehavior, which assigns the follower's computer; every mesh waits at
        // the path start, with z zeroed, until its delay ends.
        Vector3 pos = pFollower.EvaluatePosition(0.0);
        float delay = 0.0f;

        // Delays grow by pCreationGap per index: with a gap of 0.5, mesh 1 starts 0.5 s and mesh 2
        // starts 1.0 s after Move begins. A behavior outside A to D leaves the gap at its old
        // value, which is 0 on a fresh instance, so all meshes would start together.
        for (int i = 0; i < pMeshes.Length; i++)
        {
            pMeshes[i].pEnabled = false;
            pMeshes[i].pTime = 0.0f;
            pMeshes[i].pDelay = delay;
            pMeshes[i].pTransform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
            delay += pCreationGap;
        }

        pAngle = 0.0f; 
        pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2.0f;
        // A pDistActive of zero or less skips the Activate wait entirely.
        pPrgCtrl = (pSettings.pDistActive > 0.0f) ? enPrgCtrl.Activate : enPrgCtrl.Move;
        
        pEnabled = true;
    }

    /// <summary>
    /// The four cases differ only in the path computer they fetch; any other behavior changes
    /// neither the computer nor the gap.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                {
                    mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 3.0f, 0.0f);
                    mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 360.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer(4);
                    pCreationGap = 0.5f;
                }
                break;

            case enBehavior.B:
                {
                    mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 3.0f, 0.0f);
                    mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 360.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer(10);
                    pCreationGap = 0.5f;
                }
                break;

            case enBehavior.C:
                {
                    mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 3.0f, 0.0f);
                    mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 360.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer(11);
                    pCreationGap = 0.5f;
                }
                break;

            case enBehavior.D:
                {
                    mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 3.0f, 0.0f);
                    mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 360.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer(24);
                    pCreationGap = 0.5f;
                }
                break;

        }
    }

    /// <summary>
    /// Unity's sharedMaterials getter returns a copy, so the edited array must be assigned back.
    /// Each renderer needs at least two slots, with slot 1 taking palette color A and slot 0 taking
    /// color B.
    /// </summary>
    private void mChangeMaterial()
    {
        for (int i = 0; i < pMeshes.Length; i++)
        {
            Material[] mats = pMeshes[i].pRenderer.sharedMaterials;
            mats[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
            mats[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);
            pMeshes[i].pRenderer.sharedMaterials = mats;
        }
    }

    /// <summary>
    /// Only Linear moves are handled. Each mesh's pTime first counts toward its delay, then, once
    /// the mesh is enabled, counts travel time along the path.
    /// </summary>
    private void mMove()
    {
        switch (pMove.pType)
        {
            case enMoveType.Linear:
                {
                    switch (pMove.pDirection)
                    {
                        case enDirection.Forward:
                            {   
                                for (int i = 0; i < pMeshes.Length; i++)
                                {
                                    pMeshes[i].pTime += Time.deltaTime;

                                    if (pMeshes[i].pEnabled == false && pMeshes[i].pTime >= pMeshes[i].pDelay)
                                    {   
                                        // Keeps the overshoot: a mesh with delay 0.5 whose time
                                        // reaches 0.52 starts with 0.02 s of travel already done.
                                        pMeshes[i].pTime -= pMeshes[i].pDelay;
                                        pMeshes[i].pEnabled = true;
                                    }

                                    if(pMeshes[i].pEnabled == true)
                                    {
                                        // Lerp clamps percent, so the path position stops at 1;
                                        // with a duration of 3, a mesh 1.5 s into its travel sits
                                        // at position 0.5.
                                        float percent = pMeshes[i].pTime / pMove.pDuration;
                                        float newPathPos = Mathf.Lerp(0.0f, 1.0f, percent);
                                        Vector3 meshPos = pFollower.EvaluatePosition(newPathPos);
                                        pMeshes[i].pTransform.localPosition = new Vector3(meshPos.x + pOffset.x, meshPos.y + pOffset.y, 0.0f);

                                        // A finished mesh stays enabled, so every later frame
                                        // evaluates the path end and then puts the mesh back at
                                        // local (100, 0, 0).
                                        if(percent >= 1.0f)
                                        {  
                                            pMeshes[i].pTransform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);
                                        }
                                    }
                                }
                            }
                            break;

                        case enDirection.Backward:
                            {   
                                for (int i = 0; i < pMeshes.Length; i++)
                                {
                                    pMeshes[i].pTime += Time.deltaTime;

                                    if (pMeshes[i].pEnabled == false && pMeshes[i].pTime >= pMeshes[i].pDelay)
                                    {   
                                        pMeshes[i].pTime -= pMeshes[i].pDelay;
                                        pMeshes[i].pEnabled = true;
                                    }

                                    if(pMeshes[i].pEnabled == true)
                                    {
                                        float percent = pMeshes[i].pTime / pMove.pDuration;
                                        // Runs the path from 1 to 0 with the same timing and end
                                        // handling as Forward.
                                        float newPathPos = Mathf.Lerp(1.0f, 0.0f, percent);
                                        Vector3 meshPos = pFollower.EvaluatePosition(newPathPos);
                                        pMeshes[i].pTransform.localPosition = new Vector3(meshPos.x + pOffset.x, meshPos.y + pOffset.y, 0.0f);

                                        if(percent >= 1.0f)
                                        {
                                            pMeshes[i].pTransform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// pAngle grows by pRotation.pSpeed degrees per second without wrapping, and every mesh gets
    /// the same z angle, negated for CW; only Linear rotation is handled.
    /// </summary>
    private void mRotate()
    {   
        switch (pRotation.pMoveType)
        {
            case enMoveType.Linear:
                {   
                    pAngle += pRotation.pSpeed * Time.deltaTime;

                    switch(pRotation.pDirection)
                    {
                        case enDirection.CW:
                            {
                                for(int i = 0; i < pMeshes.Length; i++)
                                {
                                    pMeshes[i].pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -pAngle));
                                }
                            }
                            break;

                        case enDirection.CCW:
                            {
                                for(int i = 0; i < pMeshes.Length; i++)
                                {
                                    pMeshes[i].pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));
                                }
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Example: a camera at y 10 and a pCamHeightY of 6 put the line at 16; with pDistActive 4, an
    /// enemy at y 20 switches to Move and never switches back.
    /// </summary>
    private void mActivate()
    {
        float dist = pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY);
        if (dist <= pSettings.pDistActive)
        {
            pPrgCtrl = enPrgCtrl.Move;
        }
    }

    /// <summary>
    /// Unity stops calling Update on an inactive GameObject, so all motion halts once the enemy
    /// drops below the camera's y minus the aperture bottom.
    /// </summary>
    private void mDisable()
    {
        if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion


    #region MONOBEHAVIOUR

    /// <summary>
    /// Nothing runs until mDefaults sets pEnabled, nor while the game is not running; in the Null
    /// state nothing happens even when both conditions hold.
    /// </summary>
    void Update()
    {
        if (pEnabled == true && clGameData.pGame.pRunning == true)
        {
            switch(pPrgCtrl)
            {
                case enPrgCtrl.Activate: mActivate(); break;
                case enPrgCtrl.Move: mMove(); mRotate(); mDisable(); break;
            }
        }
    }

    #endregion
}
