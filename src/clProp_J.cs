using UnityEngine;

/// <summary>
/// Obstacle piece that turns in quarter steps with a pause after each, and hides itself once below
/// the camera's view.
/// </summary>
public class clProp_J : clProp
    {
    //Local Variables
    private float pTime;

    public clProp_J()
        {
        }

    //Methods

    //Defaults
    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
        {
        //Local Variables
        pType = aType;
        pID = aID;
        pAngle = aAngle;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;
        //Position
        pTransform.position = aPosition;

        //Angle
        pTransform.rotation = Quaternion.Euler(new Vector3(0, 0, pAngle));
        pMesh.pTransform.localRotation = Quaternion.identity;

        //Set Move
        mSetMove();

        //Set Rotate
        mSetRotate();

        //Set Morph
        mSetMorph();

        //Apply Behavior
        mApplyBehavior();

        //Materials
        mChangeMaterial(1, 0);
        pAngle = 0;
        // The step timer is cleared so a reused piece starts a fresh quarter turn instead of
        // resuming mid-step.
        pTime = 0;
        pEnabled = true;
        }

    //Apply Behavior
    private void mApplyBehavior()
        {
        switch (pBehavior)
            {
            // Each quarter turn takes 0.25 seconds, then holds for 0.5 seconds; speed is 0 because
            // Step uses the duration only.
            case enBehavior.A: { mSetRotation(enMoveType.Step, enDirection.CW, new stAngle(0, 0), new stRadius(0, 0), new stDelay(0, 0.5f), 0, 0.25f, 0); break; }
            case enBehavior.B: { mSetRotation(enMoveType.Step, enDirection.CCW, new stAngle(0, 0), new stRadius(0, 0), new stDelay(0, 0.5f), 0, 0.25f, 0); break; }
            }
        }

    protected void mRotate()
        {
        //Check
        switch (pRotation.pMoveType)
            {
            case enMoveType.Linear:
                {
                float angle = pRotation.pSpeed * Time.deltaTime;
                pAngle += angle;

                switch (pRotation.pDirection)
                    {
                    case enDirection.CW: { pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, -pAngle)); break; }
                    case enDirection.CCW: { pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, pAngle)); break; }
                    }
                }
                break;
            //Step
            case enMoveType.Step:
                {
                switch (pRotation.pDirection)
                    {
                    case enDirection.CW:
                        {
                        pTime += Time.deltaTime;
                        // stepTime runs 0 to 1 over a step; SmoothStep clamps above 1, so the mesh
                        // holds at -90 during the pause.
                        float stepTime = pTime / pRotation.pDuration;

                        // Each step eases from 0 to -90 and then restarts at 0; a quarter turn
                        // lands on the same pose, so the jump back is not seen on a shape that
                        // looks alike every 90 degrees.
                        pAngle = Mathf.SmoothStep(0, -90, stepTime);
                        pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, pAngle));

                        if (stepTime >= 1)
                            {
                            if (pRotation.pDelay.pDuration > 0)
                                {
                                pRotation.pTime += Time.deltaTime;
                                if (pRotation.pTime >= pRotation.pDelay.pDuration)
                                    {
                                    // The time past the delay carries into the next step before
                                    // the delay timer goes back to zero.
                                    pTime = pRotation.pTime - pRotation.pDelay.pDuration;
                                    pRotation.pTime = 0;
                                    }
                                }
                            else
                                {
                                // With no delay the overshoot carries into the next step; e.g.
                                // stepTime 1.08 over a 0.25 step restarts at pTime 0.02.
                                pTime = (stepTime - 1) * pRotation.pDuration;
                                }
                            }
                        break;
                        }
                    case enDirection.CCW:
                        {
                        pTime += Time.deltaTime;
                        float stepTime = pTime / pRotation.pDuration;

                        // CCW eases to 90 through the same timing as CW.
                        pAngle = Mathf.SmoothStep(0, 90, stepTime); pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, pAngle));
                        if (stepTime >= 1)
                            {
                            if (pRotation.pDelay.pDuration > 0)
                                {
                                pRotation.pTime += Time.deltaTime;
                                if (pRotation.pTime >= pRotation.pDelay.pDuration)
                                    {
                                    pTime = pRotation.pTime - pRotation.pDelay.pDuration;
                                    pRotation.pTime = 0;
                                    }
                                }
                            else
                                {
                                pTime = (stepTime - 1) * pRotation.pDuration;
                                }
                            }
                        break;
                        }
                    }
                break;
                }
            }
        }

    //Update
    void Update()
        {
        if (pEnabled && clGameData.pGame.pRunning)
            {
            //Object Rotate
            mRotate();

            //Out of Bounds
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
                {
                // Deactivated, not destroyed, so mDefaults can reuse it.
                gameObject.SetActive(false);
                }
            }
        }
    }
