/*
 * Moves a single-mesh enemy back and forth along one spline with eased motion. With behaviors A
 * and B, the mesh also swings between two angles, and the rotation keeps its own timer apart from
 * the move. mDefaults must run first: it resets the mesh, lets mApplyBehavior set the move,
 * rotation and path, and recolors the mesh. Update waits in Activate until the camera comes near,
 * then each frame moves, rotates and deactivates the object once it drops below the camera's view.
 */
using UnityEngine;
using Dreamteck.Splines;

public class clEnemy_F : clEnemy
{
    [System.Serializable]
    public struct stMesh
    {
        public Transform        pTransform;
        public MeshRenderer     pRenderer;
    }

    private enum enPrgCtrl
    {
        Null = 0,
        Activate,
        Move
    }

    private enPrgCtrl pPrgCtrl;

    /// <summary>
    /// Seconds into the current move leg; it is separate from pRotation's timer, so the two cycles
    /// can drift apart.
    /// </summary>
    private float pTime;
    
    /// <summary>
    /// Accumulated degrees used only by the Linear rotation branch.
    /// </summary>
    public float pAngle;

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

        // Clears any offset or rotation left on the mesh before the new run.
        pMesh.pTransform.localPosition = Vector3.zero;
        pMesh.pTransform.localRotation = Quaternion.identity;

        mSetMove();
        mSetRotate();

        mApplyBehavior();
        mChangeMaterial();

        pTime = 0.0f; 
        pAngle = 0.0f;
        
        pCamHeightY = (clGameRefs.pMainCamera.pScript.pAperture.pTop) / 2.0f;
        // A pDistActive of zero or less starts moving on the first running frame.
        pPrgCtrl = (pSettings.pDistActive > 0.0f) ? enPrgCtrl.Activate : enPrgCtrl.Move;
    
        pEnabled = true;
    }

    /// <summary>
    /// A and B set an identical move, rotation and path; any other behavior leaves the follower's
    /// computer unchanged.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                {
                    mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 2.0f, 0.0f);
                    mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 1440.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 2.0f, 0.0f); 
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer((int)enPath.Path14);
                }
                break;

            case enBehavior.B:
                {
                    mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 2.0f, 0.0f);
                    mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 1440.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 2.0f, 0.0f); 
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer((int)enPath.Path14);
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
    /// Only PingPong moves are handled. SmoothStep clamps and eases percent, so with a duration of
    /// 2 the mesh is halfway at 1 s and rests exactly on the end when a frame overshoots.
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
                        pTime += Time.deltaTime;
                        float percent = pTime / pMove.pDuration;
                        // The return leg runs from path end 1 back to 0, after which the direction
                        // flips to Forward.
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
    /// Linear adds pRotation.pSpeed degrees per second to pAngle, negated for CW. PingPong eases
    /// between pRotation.pAngle's two values and flips pRotation's direction in place.
    /// </summary>
    protected void mRotate()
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
                                pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -pAngle));
                            }
                            break;

                        case enDirection.CCW:
                            {
                                pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));
                            }
                            break;
                    }
                }
                break;
            
            case enMoveType.PingPong:
            {
                switch(pRotation.pDirection)
                {
                    // CCW eases from pStart to pEnd and CW eases back; with pStart 0 and pEnd
                    // 1440, percent 0.25 gives a SmoothStep of 0.15625, so 225 degrees.
                    case enDirection.CCW:
                    {
                        pRotation.pTime += Time.deltaTime;
                        float percent = pRotation.pTime / pRotation.pDuration;
                        float angle = Mathf.SmoothStep(pRotation.pAngle.pStart, pRotation.pAngle.pEnd, percent);
                        pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));

                        if(percent >= 1.0f)
                        {
                            // The timer restarts at 0 here and drops any overshoot, unlike mMove,
                            // which carries it.
                            pRotation.pTime = 0.0f;
                            pRotation.pDirection = enDirection.CW;
                        }
                    }
                    break;
                    
                    case enDirection.CW:
                    {   
                        pRotation.pTime += Time.deltaTime;
                        float percent = pRotation.pTime / pRotation.pDuration;
                        float angle = Mathf.SmoothStep(pRotation.pAngle.pEnd, pRotation.pAngle.pStart, percent);
                        pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
                        
                        if (percent >= 1.0f)
                        {
                            pRotation.pTime = 0.0f;
                            pRotation.pDirection = enDirection.CCW;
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
        // Runs only after mDefaults and while the game is running; rotation follows movement each
        // frame.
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
