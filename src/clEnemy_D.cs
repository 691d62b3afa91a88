/*
 * Drives a single-mesh enemy along a spline, either looping around it at a constant rate or easing
 * back and forth between its ends. Meanwhile the mesh either spins steadily or swings between two
 * angles. mDefaults must run first: it resets the mesh, lets mApplyBehavior choose the path and
 * motion, recolors the mesh and sets the starting path position from the chosen direction. Update
 * waits in Activate until the camera comes near, then each frame moves, rotates and checks whether
 * the object has fallen below the camera's view.
 */
using UnityEngine;
using Dreamteck.Splines;

public class clEnemy_D : clEnemy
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
    /// Seconds into the current PingPong leg; the Linear move ignores it.
    /// </summary>
    private float pTime;
    
    /// <summary>
    /// Accumulated degrees for Linear rotation; PingPong rotation does not use it.
    /// </summary>
    public float pAngle;

    private float pCamHeightY;
    /// <summary>
    /// Path position from 0 to 1 for the Linear move, wrapped at both ends.
    /// </summary>
    private float pPathPos;

    private Vector3 pMeshPos;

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

        // Clears any offset or rotation the mesh carried before this call.
        pMesh.pTransform.localPosition = Vector3.zero;
        pMesh.pTransform.localRotation = Quaternion.identity;

        mSetMove();
        mSetRotate();

        mApplyBehavior();
        mChangeMaterial();

        pTime = 0.0f; 
        pAngle = 0.0f;

        // Must come after mApplyBehavior so it reads the behavior's direction; Forward starts at
        // 0, and any other direction starts at 1.
        pPathPos = (pMove.pDirection == enDirection.Forward) ? 0.0f : 1.0f;
        pMeshPos = Vector3.zero;

        pCamHeightY = (clGameRefs.pMainCamera.pScript.pAperture.pTop) / 2.0f;
        // A pDistActive of zero or less starts moving on the first running frame.
        pPrgCtrl = (pSettings.pDistActive > 0.0f) ? enPrgCtrl.Activate : enPrgCtrl.Move;

        pEnabled = true;
    }

    /// <summary>
    /// A uses a PingPong move and a PingPong rotation; B uses a Linear move and a Linear rotation
    /// on enPath.Path7. Other behaviors leave the follower's computer unchanged.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                {
                    mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 2.0f, 0.0f);
                    mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 1440.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 2.0f, 0.0f); 
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer(22);
                }
                break;

            case enBehavior.B:
                {
                    mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0.0f, 0.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.25f);
                    mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 360.0f);
                    pFollower.computer = clGameRefs.pPathBox.mGetComputer((int)enPath.Path7);
                }
                break;
        }
    }

    private void mChangeMaterial()
    {   
        // The copy returned by sharedMaterials is edited and assigned back; the renderer needs at
        // least two material slots.
        Material[] mats = pMesh.pRenderer.sharedMaterials;
        mats[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
        mats[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);
        pMesh.pRenderer.sharedMaterials = mats;
    }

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
                                // pMove.pSpeed is the path fraction covered per second, so a speed
                                // of 0.25 gives a 4 s lap. Past 1 the position wraps: 0.98 plus a
                                // 0.05 step is 1.03, stored as 0.03.
                                pPathPos += Time.deltaTime * pMove.pSpeed;

                                if (pPathPos > 1.0f)
                                {
                                    pPathPos -= 1.0f;
                                }

                                pMeshPos = pFollower.EvaluatePosition(pPathPos);
                                pMesh.pTransform.localPosition = new Vector3(pMeshPos.x, pMeshPos.y, 0.0f);
                            }
                            break;

                        case enDirection.Backward:
                            {
                                pPathPos -= Time.deltaTime * pMove.pSpeed;

                                if(pPathPos < 0.0f)
                                { 
                                    // Going backward, a position below 0 wraps round to the end of
                                    // the path, so the enemy loops the other way.
                                    pPathPos += 1.0f;
                                }

                                pMeshPos = pFollower.EvaluatePosition(pPathPos);
                                pMesh.pTransform.localPosition = new Vector3(pMeshPos.x, pMeshPos.y, 0.0f);
                            }
                            break;
                    }
                }
                break;
            
            case enMoveType.PingPong:
            {
                switch(pMove.pDirection)
                {
                    case enDirection.Forward:
                    {   
                        // SmoothStep clamps and eases percent, so the mesh slows near both ends
                        // and rests exactly on the end if a frame overshoots. With a duration of
                        // 2, at 1 s percent is 0.5 and the path position is 0.5. Reaching the end
                        // flips the direction for the next call.
                        pTime += Time.deltaTime;
                        float percent = pTime / pMove.pDuration;
                        float newPathPos = Mathf.SmoothStep(0.0f, 1.0f, percent);
                        pMeshPos = pFollower.EvaluatePosition(newPathPos);
                        pMesh.pTransform.localPosition = new Vector3(pMeshPos.x, pMeshPos.y, 0.0f);
                        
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
                        // The return leg eases from path end 1 back to 0 over the same duration.
                        float newPathPos = Mathf.SmoothStep(1.0f, 0.0f, percent);
                        pMeshPos = pFollower.EvaluatePosition(newPathPos);
                        pMesh.pTransform.localPosition = new Vector3(pMeshPos.x, pMeshPos.y, 0.0f);                        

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
    /// Linear spins by the accumulated pAngle. PingPong eases between pRotation.pAngle's two values
    /// using pRotation's own timer and direction, and flips that direction in place.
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
                    case enDirection.CCW:
                    {
                        // CCW eases from pStart to pEnd and CW eases back; with pStart 0 and pEnd
                        // 1440, percent 0.5 gives 720 degrees, two full turns.
                        pRotation.pTime += Time.deltaTime;
                        float percent = pRotation.pTime / pRotation.pDuration;
                        float angle = Mathf.SmoothStep(pRotation.pAngle.pStart, pRotation.pAngle.pEnd, percent);
                        pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));

                        if(percent >= 1.0f)
                        {
                            // Unlike mMove, the timer restarts at 0 and any overshoot past the
                            // duration is dropped.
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

    private void mActivate()
    {
        // Measures the distance from the enemy's y to a line pCamHeightY above the camera; Move
        // begins once that distance is at most pDistActive.
        float dist = pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY);
        if (dist <= pSettings.pDistActive)
        {
            pPrgCtrl = enPrgCtrl.Move;
        }
    }

    private void mDisable()
    {   
        // Once the enemy is below the camera's y minus the aperture bottom, the GameObject is
        // deactivated and Unity stops calling Update.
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
