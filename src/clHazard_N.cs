/*
 * Runs a hazard made of two mirrored door meshes. The doors can slide apart and together on their
 * local x axis and spin in eased full turns that alternate direction. In behavior B, the whole
 * root also slides left and right. mDefaults resets the meshes, lets mApplyBehavior pick the
 * set-up, recolours every mesh, and starts the idle clock. Each frame, Update runs the door
 * program in mAction, the root slide in mMoveEX and the spins in mRotateEX, then culls the object
 * below the camera view.
 */
using System;
using UnityEngine;

public class clHazard_N : clHazard
{
    /// <summary>
    /// Null does nothing, Idle waits pIdleTime, and Close and Open slide the doors. enState records
    /// which slide finished last, so Idle knows which one comes next.
    /// </summary>
    private enum enPrgCtrl { Null, Idle, Close, Open }
    private enum enState { Open, Close }

    [Serializable] public struct stMesh
    {
        public Transform pTransform;
        public MeshRenderer pRenderer;
        [HideInInspector] public float pAngle;
    }

    /// <summary>
    /// Mesh 0 uses the negative offset and mesh 1 the positive one. So 0.57 leaves the mesh origins
    /// 1.14 apart, and 2.25 leaves them 4.5 apart.
    /// </summary>
    private const float cDOOR_OPEN_POSITION_X = 2.25f;
    private const float cDOOR_CLOSE_POSITION_X = 0.57f;
    /// <summary>
    /// Closing takes 0.3 s, half of the 0.6 s opening.
    /// </summary>
    private const float cDURATION_CLOSE = 0.30f;
    private const float cDURATION_OPEN = 0.60f;

    private enPrgCtrl pPrgCtrl;
    private enState pState;
    private float pTime;
    private float pIdleTime;

    /// <summary>
    /// mApplyBehavior and mRotateEX index entries 0 and 1, so the array needs at least two meshes;
    /// mChangeMaterials handles any length.
    /// </summary>
    public stMesh[] pMeshes;

    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
    {
        pType = aType;
        pID = aID;
        pAngle = aAngle;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;

        pTransform.position = aPosition;
        pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));

        for (int i = 0; i < pMeshes.Length; i++)
        {
            pMeshes[i].pTransform.localRotation = Quaternion.identity;
            pMeshes[i].pAngle = 0.0f;
        }

        mSetMove();
        mSetRotate();
        mSetMorph();

        mApplyBehavior();
        mChangeMaterials();

        pTime = 0.0f;
        // This is set after mApplyBehavior, so behavior A waits 0.5 s with the doors closed before
        // the first opening.
        pIdleTime = 0.50f;

        pEnabled = true;
    }
    private void mChangeMaterials()
    {
        Material[] materials;

        for (int i = 0; i < pMeshes.Length; i++)
        {
            materials = pMeshes[i].pRenderer.sharedMaterials;

            materials[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
            materials[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);

            pMeshes[i].pRenderer.sharedMaterials = materials;
        }
    }
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A: 
                // A starts with the doors closed at ±0.57 and the program in Idle, so the doors
                // open and close in a loop while spinning.
                mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 360.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.9f, 0.0f);

                pMeshes[0].pTransform.localPosition = new Vector3(-cDOOR_CLOSE_POSITION_X, pMeshes[0].pTransform.localPosition.y, pMeshes[0].pTransform.localPosition.z);
                pMeshes[1].pTransform.localPosition = new Vector3(cDOOR_CLOSE_POSITION_X, pMeshes[1].pTransform.localPosition.y, pMeshes[1].pTransform.localPosition.z);

                pState = enState.Close;
                pPrgCtrl = enPrgCtrl.Idle;
                break;
            case enBehavior.B:
                // B leaves pPrgCtrl at Null, so mAction does nothing. The doors stay fixed at ±2.5
                // while the root slides and the meshes spin.
                mSetMove(enMoveType.PingPong, enDirection.Right, new stPositions( -2.0f, 2.0f, 0.0f, 0.0f ), new stDelay( 0.0f, 0.0f ), 1.0f, 0.0f);
                mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 360.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 1.0f, 0.0f);

                pMeshes[0].pTransform.localPosition = new Vector3(-2.50f, pMeshes[0].pTransform.localPosition.y, pMeshes[0].pTransform.localPosition.z);
                pMeshes[1].pTransform.localPosition = new Vector3(2.50f, pMeshes[1].pTransform.localPosition.y, pMeshes[1].pTransform.localPosition.z);

                pPrgCtrl = enPrgCtrl.Null;
                break;
        }
    }

    private void mMoveEX()
    {
        switch (pMove.pType)
        {
            case enMoveType.PingPong:

                switch (pMove.pDirection)
                {
                    case enDirection.Right:
                        pMove.pTime += Time.deltaTime;
                        float t_Right = pMove.pTime / pMove.pDuration;
                        // The eased x is written to the root's world position, so the spawn x is
                        // replaced by values between pLeft and pRight; y and z are kept.
                        float x_Right = Mathf.SmoothStep(pMove.pPositions.pLeft, pMove.pPositions.pRight, t_Right);
                        pTransform.position = new Vector3(x_Right, pTransform.position.y, pTransform.position.z);

                        if (t_Right >= 1.0f)
                        {
                            // Overshoot past the leg is dropped, so the next leg starts from its
                            // first end.
                            pMove.pTime = 0.0f;
                            pMove.pDirection = enDirection.Left;
                        }
                        break;

                    case enDirection.Left:
                        pMove.pTime += Time.deltaTime;
                        float t_Left = pMove.pTime / pMove.pDuration;
                        float x_Left = Mathf.SmoothStep(pMove.pPositions.pRight, pMove.pPositions.pLeft, t_Left);
                        pTransform.position = new Vector3(x_Left, pTransform.position.y, pTransform.position.z);

                        if (t_Left >= 1.0f)
                        {
                            pMove.pTime = 0.0f;
                            pMove.pDirection = enDirection.Right;
                        }
                        break;
                }
                break;
        }
    }
    private void mRotateEX()
    {
        switch (pRotation.pMoveType)
        {
            case enMoveType.PingPong:

                switch (pRotation.pDirection)
                {
                    case enDirection.CW:
                        pRotation.pTime += Time.deltaTime;
                        float t_CW = pRotation.pTime / pRotation.pDuration;
                        // Each pass is an eased full turn from zero, written as an absolute
                        // rotation. It ends at 360, which looks the same as 0, so switching
                        // direction causes no jump.
                        float angle_CW = Mathf.SmoothStep(0.0f, 360.0f, t_CW);
                        pMeshes[0].pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -angle_CW));
                        pMeshes[1].pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -angle_CW));

                        if (t_CW >= 1.0f)
                        {
                            pRotation.pTime = 0.0f;
                            pRotation.pDirection = enDirection.CCW;
                        }
                        break;

                    // This mirrors the CW pass with positive angles, turning the meshes back the
                    // other way.
                    case enDirection.CCW:
                        pRotation.pTime += Time.deltaTime;
                        float t_CCW = pRotation.pTime / pRotation.pDuration;
                        float angle_CCW = Mathf.SmoothStep(0.0f, 360.0f, t_CCW);
                        pMeshes[0].pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle_CCW));
                        pMeshes[1].pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle_CCW));

                        if (t_CCW >= 1.0f)
                        {
                            pRotation.pTime = 0.0f;
                            pRotation.pDirection = enDirection.CW;
                        }
                        break;
                }
                break;
        }
    }
    private void mAction()
    {
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Idle:
                pTime += Time.deltaTime;
                if (pTime >= pIdleTime)
                {
                    // Leftover idle time carries into the slide, so pTime 0.52 with a 0.5 idle
                    // starts the slide at 0.02. Closed doors open next, and open doors close next.
                    pTime = pTime - pIdleTime;
                    pPrgCtrl = (pState == enState.Close ? enPrgCtrl.Open : enPrgCtrl.Close);
                }
                break;
            case enPrgCtrl.Close:
                pTime += Time.deltaTime;
                float t_Close = pTime / cDURATION_CLOSE;
                // Both doors get the same eased offset with opposite signs, so they meet
                // symmetrically about the root.
                float x_close = Mathf.SmoothStep(cDOOR_OPEN_POSITION_X, cDOOR_CLOSE_POSITION_X, t_Close);
                pMeshes[0].pTransform.localPosition = new Vector3(-x_close, pMeshes[0].pTransform.localPosition.y, pMeshes[0].pTransform.localPosition.z);
                pMeshes[1].pTransform.localPosition = new Vector3(x_close, pMeshes[1].pTransform.localPosition.y, pMeshes[1].pTransform.localPosition.z);
                if (t_Close >= 1.00f)
                {
                    // On finishing, the leftover seconds carry into the idle time.
                    pTime = (t_Close - 1.0f) * cDURATION_CLOSE;
                    // For example, t_Close 1.1 gives pTime 0.1 × 0.3 = 0.03 s carried into Idle.
                    pState = enState.Close;
                    pPrgCtrl = enPrgCtrl.Idle;
                }
                break;
            case enPrgCtrl.Open:
                pTime += Time.deltaTime;
                float t_Open = pTime / cDURATION_OPEN;
                // Opening uses the slower 0.6 s curve from the closed to the open offset, and its
                // overshoot carries over the same way.
                float x_open = Mathf.SmoothStep(cDOOR_CLOSE_POSITION_X, cDOOR_OPEN_POSITION_X, t_Open);
                pMeshes[0].pTransform.localPosition = new Vector3(-x_open, pMeshes[0].pTransform.localPosition.y, pMeshes[0].pTransform.localPosition.z);
                pMeshes[1].pTransform.localPosition = new Vector3(x_open, pMeshes[1].pTransform.localPosition.y, pMeshes[1].pTransform.localPosition.z);
                if (t_Open >= 1.00f)
                {
                    pTime = (t_Open - 1.0f) * cDURATION_OPEN;
                    pState = enState.Open;
                    pPrgCtrl = enPrgCtrl.Idle;
                }
                break;
        }
    }

    private void Update()
    {
        if (pEnabled && clGameData.pGame.pRunning)
        { 
            // The three steps write different values (mesh x, root x, mesh rotation), so their
            // order does not change the frame's result.
            mAction();
            mMoveEX();
            mRotateEX();

            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
