/*
 * Sets up a prop that spins its mesh and is switched off once it drops below the camera's view.
 * mDefaults places the root, rotates it by the spawn angle, runs the shared setup calls, and
 * applies a behaviour-specific rotation before enabling the prop. While the game runs, each frame
 * Update calls mRotate, which adds to pAngle and applies it to the mesh, and then checks the
 * bounds. The mesh's local position is never animated here.
 */
using UnityEngine;

public class clProp_G : clProp
    {
    public clProp_G()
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
        // Clearing the mesh rotation keeps the spin separate from the root's spawn angle.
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
        // After setup, pAngle counts only the mesh's spin, starting at 0.
        pAngle = 0;
        pEnabled = true;
        }

    //Apply Behavior
    private void mApplyBehavior()
        {
        // A gives CW and B gives CCW. Other behaviours keep the rotation from the setup calls.
        switch (pBehavior)
            {
            case enBehavior.A: { mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0, 0), new stRadius(0, 0), new stDelay(0, 0), 0, 0f, 90); break; }
            case enBehavior.B: { mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0, 0), new stRadius(0, 0), new stDelay(0, 0), 0, 0f, 90); break; }
            }
        }

    protected void mRotate()
        {
        //Check
        switch (pRotation.pMoveType)
            {
            case enMoveType.Linear:
                {
                // For example, a pSpeed of 90 over 0.5 s adds 45 degrees. pAngle is not wrapped.
                float angle = pRotation.pSpeed * Time.deltaTime;
                pAngle += angle;

                switch (pRotation.pDirection)
                    {
                    // A positive Z angle is counter-clockwise in Unity's default view, so CW
                    // negates it.
                    case enDirection.CW: { pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, -pAngle)); break; }
                    case enDirection.CCW: { pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, pAngle)); break; }
                    }
                }
                break;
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
                // This triggers when the root's y is below the camera's y minus pAperture.pBottom;
                // an inactive object stops receiving Update.
                gameObject.SetActive(false);
                }
            }
        }
    }
