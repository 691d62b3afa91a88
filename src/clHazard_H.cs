/*
 * Drives a pooled hazard that has no mesh deformation and no collider work of its own. mDefaults
 * resets its placement, runs the base movement, rotation and morph setup, and lets mApplyBehavior
 * choose a ping-pong slide, a slide with spin, or a plain spin. On each running frame Update
 * advances movement and then rotation, and stops once the object is below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_H : clHazard
{

    //CONSTRUCTOR
    public clHazard_H() { }


    //SET DEFAULTS
    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
    {
        //Set data
        pType = aType;
        pID = aID;
        pAngle = aAngle;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;

        //Set position and angle
        pTransform.position = aPosition;
        pTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, pAngle));
        // Both the local offset and the rotation of the mesh child are cleared, so a reused object
        // starts at the parent's position and spawn angle.
        pMesh.localPosition = Vector3.zero;
        pMesh.localRotation = Quaternion.identity;

        //Set behavior
        mSetMove();
        mSetRotate();
        mSetMorph();
        mApplyBehavior();

        //Change material
        mChangeMaterial(0, 1);

        //Set rotation and enable
        pAngle = pRotation.pAngle.pStart;
        pMesh.localRotation = Quaternion.Euler(new Vector3(0f, 0f, pRotation.pAngle.pStart));
        pEnabled = true;
    }

    /// <summary>
    /// A to D slide ping-pong with the same stPositions. A and B use 0.75 where C and D use 1.5,
    /// and C and D add a ping-pong spin in opposite directions. E only spins linearly. Any other
    /// behavior keeps whatever the base setup calls left.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                mSetMove(enMoveType.PingPong, enDirection.Right, new stPositions(-2f, 2f, 0f, 0f), new stDelay(0f, 0f), 0.75f, 0f);
                break;

            case enBehavior.B:
                mSetMove(enMoveType.PingPong, enDirection.Left, new stPositions(-2f, 2f, 0f, 0f), new stDelay(0f, 0f), 0.75f, 0f);
                break;

            case enBehavior.C:
                mSetMove(enMoveType.PingPong, enDirection.Right, new stPositions(-2f, 2f, 0f, 0f), new stDelay(0f, 0f), 1.5f, 0f);
                mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0f, 1440f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 1.5f, 0f);
                break;

            case enBehavior.D:
                mSetMove(enMoveType.PingPong, enDirection.Left, new stPositions(-2f, 2f, 0f, 0f), new stDelay(0f, 0f), 1.5f, 0f);
                mSetRotation(enMoveType.PingPong, enDirection.CCW, new stAngle(0f, 1440f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 1.5f, 0f);
                break;

            case enBehavior.E:
                mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0f, 360f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 0f, 180f);
                break;

        }
    }

    private void Update()
    {
        // Only movement and rotation run for this type. No morph step is called.
        if (pEnabled && clGameData.pGame.pRunning)
        {
            mMove();
            mRotate();

            //End and put again into the pool
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                gameObject.SetActive(false);
            }
        }
    }

}
