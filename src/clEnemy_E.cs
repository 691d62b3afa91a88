/*
 * Moves a single-mesh enemy back and forth along a spline with eased motion and no rotation.
 * mDefaults must run first: it resets the mesh, lets mApplyBehavior set a PingPong move and pick
 * one of three paths, and recolors the mesh. Update waits in Activate until the camera comes
 * within pSettings.pDistActive. After that, each frame moves the mesh and deactivates the object
 * once it falls below the camera's view.
 */
using UnityEngine;
using Dreamteck.Splines;

public class clEnemy_E : clEnemy
{
    [System.Serializable]
    public struct stMesh
    {
        public Transform pTransform;
        public MeshRenderer pRenderer;
    }

    private enum enPrgCtrl
    {
        Null = 0,
        Activate,
        Move
    }

    private enPrgCtrl pPrgCtrl;
    
    /// <summary>
    /// Seconds into the current leg; it is 0 at spawn, so the first leg starts from path position
    /// 0.
    /// </summary>
    private float pTime;

    private float pCamHeightY;
    
    public stMesh           pMesh;
    public SplineFollower   pFollower;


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

        pMesh.pTransform.localPosition = Vector3.zero;
        pMesh.pTransform.localRotation = Quaternion.identity;

        mSetMove();
        mSetRotate();

        mApplyBehavior();
        mChangeMaterial();

        pTime = 0.0f; 
        pCamHeightY = (clGameRefs.pMainCamera.pScript.pAperture.pTop) / 2.0f;
        // A pDistActive of zero or less skips the wait.
        pPrgCtrl = (pSettings.pDistActive > 0.0f) ? enPrgCtrl.Activate : enPrgCtrl.Move;
    
        pEnabled = true;
    }

    /// <summary>
    /// Every case sets a PingPong move starting Forward. A and B differ in one move value and in
    /// the path, while B and C differ only in the path. Any other behavior leaves the follower's
    /// computer unchanged.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                {
                    mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 0.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer((int)enPath.Path9);
                }
                break;

           case enBehavior.B:
                {
                    mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.0f, 0.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer((int)enPath.Path18);
                }
                break;

           case enBehavior.C:
                {
                    mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.0f, 0.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer((int)enPath.Path19);
                }
                break;  
        }
    }

    /// <summary>
    /// The copy from sharedMaterials is edited and assigned back; at least two material slots are
    /// needed.
    /// </summary>
    private void mChangeMaterial()
    {   
        Material[] mats = pMesh.pRenderer.sharedMaterials;
        mats[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
        mats[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);
        pMesh.pRenderer.sharedMaterials = mats;
    }

    /// <summary>
    /// Only PingPong is handled, so any other move type leaves the mesh still. SmoothStep clamps
    /// and eases percent: with a duration of 1.5, the mesh is halfway at 0.75 s and slows toward
    /// each end.
    /// </summary>
    private void mMove()
    {
        switch (pMove.pType)
        {   
            case enMoveType.PingPong:
            {   
                switch(pMove.pDirection)
                {
                    case enDirection.Forward:
                    {   
                        pTime += Time.deltaTime;
                        float percent = pTime / pMove.pDuration;
                        float newPathPos = Mathf.SmoothStep(0.0f, 1.0f, percent);
                        Vector3 meshPos = pFollower.EvaluatePosition(newPathPos);
                        pMesh.pTransform.localPosition = new Vector3(meshPos.x, meshPos.y, 0.0f);
                        
                        if (percent >= 1.0f)
                        {
                            // Carries the seconds left over into the next leg.
                            pTime -= pMove.pDuration;
                            pMove.pDirection = enDirection.Backward;
                        }
                    }
                    break;
                    
                    case enDirection.Backward:
                    {   
                        // The return leg eases from path end 1 back to 0 over the same duration,
                        // then flips back to Forward.
                        pTime += Time.deltaTime;
                        float percent = pTime / pMove.pDuration;
                        float newPathPos = Mathf.SmoothStep(1.0f, 0.0f, percent);
                        Vector3 meshPos = pFollower.EvaluatePosition(newPathPos);
                        pMesh.pTransform.localPosition = new Vector3(meshPos.x, meshPos.y, 0.0f);                        

                        if (percent >= 1.0f)
                        {
                            pTime -= pMove.pDuration;
                            pMove.pDirection = enDirection.Forward;
                        }
                    }
                    break;
                }
            }
            break;
        }
    }

    /// <summary>
    /// Example: a camera at y 10 and a pCamHeightY of 6 set the line at 16; with pDistActive 4, an
    /// enemy at y 20 starts moving.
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
    /// Deactivating stops Unity's Update calls, so motion halts once the enemy is below the
    /// camera's y minus the aperture bottom.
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

    void Update()
    {
        // Nothing runs before mDefaults sets pEnabled or while the game is not running; there is
        // no rotation step.
        if (pEnabled == true && clGameData.pGame.pRunning == true)
        {
            switch(pPrgCtrl)
            {
                case enPrgCtrl.Activate: mActivate(); break;
                case enPrgCtrl.Move: mMove(); mDisable(); break;
            }
        }
    }
    #endregion
}
