/*
 * Controls an item whose child mesh slides back and forth along its local x axis and spins at a
 * constant rate, while the root stays where it was spawned. mDefaults resets the mesh and applies
 * the behavior. Update then runs mMove and mMeshSpin each frame while the game runs, and
 * deactivates the object once the root drops below the camera view.
 */
using UnityEngine;

public class clItem_A : clItem
{
    private float pAngle;
    public Transform pMesh;
    public Renderer pRenderer;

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
        // The mesh is switched on, centred and unrotated so each spawn starts from the same pose.
        pMesh.gameObject.SetActive(true);
        pMesh.localPosition = Vector3.zero;
        pMesh.localRotation = Quaternion.identity;

        mSetMove();
        mSetRotate();
        mSetMorph();
        mApplyBehavior();

        // pAngle first set the root to the spawn angle; from here it becomes the spin accumulator
        // for mMeshSpin, starting at zero.
        pAngle = 0.0f;

        pEnabled = true;
    }

    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            // A slides between local x -1 and 1 with a zero delay value; B keeps the mSetMove
            // defaults.
            case enBehavior.A: mSetMove(enMoveType.PingPong, enDirection.Right, new stPositions(-1.0f, 1.0f, 0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.75f, 0.0f); break;
            case enBehavior.B: break;
        }
    }

    private void mMove()
    {
        switch (pMove.pType)
        {
            case enMoveType.PingPong:

                switch (pMove.pDirection)
                {
                    case enDirection.Right:
                        pMove.pTime += Time.deltaTime;
                        float t_Right = pMove.pTime / pMove.pDuration;
                        // SmoothStep clamps t, so the last frame lands exactly on pRight; at t =
                        // 0.5, x is 0, midway between -1 and 1.
                        float x_Right = Mathf.SmoothStep(pMove.pPositions.pLeft, pMove.pPositions.pRight, t_Right);
                        pMesh.localPosition = new Vector3(x_Right, pMesh.localPosition.y, pMesh.localPosition.z);

                        if (t_Right >= 1.0f)
                        {
                            // While SmoothStep stays clamped, a positive delay holds the mesh at
                            // the end before it turns back.
                            if (pMove.pDelay.pDuration > 0.0f)
                            {
                                // The first frame of a pause starts from the leg's overshoot in
                                // seconds.
                                if (pMove.pDelay.pTime == 0.0f)
                                {
                                    pMove.pDelay.pTime = pMove.pTime - pMove.pDuration;
                                }
                                pMove.pDelay.pTime += Time.deltaTime;
                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                {
                                    pMove.pDelay.pTime = 0.0f;
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDirection = enDirection.Left;
                                }
                            }
                            else
                            {
                                // Without a delay, the overshoot in seconds is carried over so the
                                // next leg starts slightly in.
                                pMove.pTime -= pMove.pDuration;
                                pMove.pDirection = enDirection.Left;
                            }
                        }
                        break;

                    case enDirection.Left:
                        pMove.pTime += Time.deltaTime;
                        float t_Left = pMove.pTime / pMove.pDuration;
                        float x_Left = Mathf.SmoothStep(pMove.pPositions.pRight, pMove.pPositions.pLeft, t_Left);
                        pMesh.localPosition = new Vector3(x_Left, pMesh.localPosition.y, pMesh.localPosition.z);

                        if (t_Left >= 1.0f)
                        {
                            if (pMove.pDelay.pDuration > 0.0f)
                            {
                                // This uses the same pause and carry-over logic as the Right
                                // branch, ending by turning back to Right.
                                if (pMove.pDelay.pTime == 0.0f)
                                {
                                    pMove.pDelay.pTime = pMove.pTime - pMove.pDuration;
                                }
                                pMove.pDelay.pTime += Time.deltaTime;
                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                {
                                    pMove.pDelay.pTime = 0.0f;
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDirection = enDirection.Right;
                                }
                            }
                            else
                            {
                                pMove.pTime -= pMove.pDuration;
                                pMove.pDirection = enDirection.Right;
                            }
                        }
                        break;
                }
                break;
        }
    }
    private void mMeshSpin()
    {
        // The angle grows without wrapping: at 720°/s a 1/60 s frame adds 12 degrees, which is two
        // full turns per second.
        pAngle += cMESH_SPIN_SPEED * Time.deltaTime;
        pMesh.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pAngle));
    }

    private void Update()
    {
        if (pEnabled && clGameData.pGame.pRunning)
        {
            // The slide and the spin change only pMesh, so the cull check below still reads the
            // unmoved root position.
            mMove();
            mMeshSpin();

            // Below the camera's y minus pAperture.pBottom, the item deactivates itself.
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
