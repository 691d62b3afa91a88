/*
 * Sets up a prop whose mesh can spin, slide back and forth on its local X axis, or do both, and
 * switches it off once it drops below the camera's view. mDefaults writes the shared fields and
 * places and orients the root. It then runs the shared setup calls and lays the behaviour's move
 * or rotation settings over them. Only after that does it enable the prop. Each frame while the
 * game runs, Update calls mMove and then mRotate, which advance pMove and pRotation, before the
 * bounds check.
 */
using UnityEngine;

public class clProp_D : clProp
    {
    public clProp_D()
        {
        }

    //Methods

    //Defaults
    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
        {
        //Local Variables
        pType = aType;
        pID = aID;
        // pAngle holds the spawn angle only long enough to rotate the root; it is cleared again
        // once setup is done.
        pAngle = aAngle;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;
        //Position
        pTransform.position = aPosition;

        //Angle
        pTransform.rotation = Quaternion.Euler(new Vector3(0, 0, pAngle));
        // The mesh starts aligned with the root, which now carries aAngle, so any spin left on the
        // mesh is discarded.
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
        // From here pAngle is only the mesh's own spin total and starts at 0; the spawn angle
        // lives on in the root rotation alone.
        pAngle = 0;
        // Set last, so Update skips this prop until every setting above has been written.
        pEnabled = true;
        }

    //Apply Behavior
    private void mApplyBehavior()
        {
        // Behaviours with no case keep whatever the setup calls left in pMove and pRotation.
        switch (pBehavior)
            {
            case enBehavior.A: { mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0, 0), new stRadius(0, 0), new stDelay(0, 0), 0, 0f, 90); break; }
            case enBehavior.B: { mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0, 0), new stRadius(0, 0), new stDelay(0, 0), 0, 0f, 90); break; }

            // C and D share one path: local X between -2 and 2, 0.75 s per leg, a 0.2 s pause at
            // each end. C starts by heading right from -2 and D by heading left from 2.
            case enBehavior.C: { mSetMove(enMoveType.PingPong, enDirection.Right, new stPositions(-2f, 2f, 0, 0), new stDelay(0, 0.2f), 0.75f, 0f); break; }
            case enBehavior.D: { mSetMove(enMoveType.PingPong, enDirection.Left, new stPositions(-2f, 2f, 0, 0), new stDelay(0, 0.2f), 0.75f, 0f); break; }
            }
        }
    //Move
    protected void mMove()
        {
        switch (pMove.pType)
            {
            // Linear asks for no sliding, so the mesh keeps its current local position.
            case enMoveType.Linear: { break; }
            case enMoveType.PingPong:
                {
                switch (pMove.pDirection)
                    {
                    case enDirection.Right:
                        {
                        // pTime over pDuration gives the leg's progress. For example, pTime 0.375
                        // over a 0.75 leg is 0.5, which SmoothStep maps to 0, halfway from -2 to
                        // 2. SmoothStep clamps progress above 1, so the mesh rests at pRight while
                        // the leg waits.
                        pMove.pTime += Time.deltaTime;
                        float moveTime = pMove.pTime / pMove.pDuration;
                        float movePos = Mathf.SmoothStep(pMove.pPositions.pLeft, pMove.pPositions.pRight, moveTime);

                        // Only X is driven; Y and Z keep whatever values the mesh already has.
                        pMesh.pTransform.localPosition = new Vector3(movePos, pMesh.pTransform.localPosition.y, pMesh.pTransform.localPosition.z);

                        if (moveTime >= 1)
                            {
                            if (pMove.pDelay.pDuration > 0)
                                {
                                // A zero delay timer marks the first frame past the end of the
                                // leg. The overshoot in seconds seeds the timer.
                                if (pMove.pDelay.pTime == 0)
                                    {
                                    pMove.pDelay.pTime = (moveTime - 1) * pMove.pDuration;
                                    }

                                // While the pause runs, pMove.pTime keeps growing and moveTime
                                // stays at 1 or more, which keeps the mesh clamped at the end.
                                pMove.pDelay.pTime += Time.deltaTime;

                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                    {
                                    // The time past the delay carries into the next leg before
                                    // the delay timer goes back to zero.
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDelay.pTime = 0;
                                    pMove.pDirection = enDirection.Left;
                                    }
                                }
                            else
                                {
                                // With no delay the overshoot carries into the next leg; e.g.
                                // moveTime 1.04 over a 0.75 leg starts the next leg at pTime 0.03.
                                pMove.pTime = (moveTime - 1) * pMove.pDuration;
                                pMove.pDirection = enDirection.Left;
                                }
                            }
                        }
                        break;
                    case enDirection.Left:
                        {
                        pMove.pTime += Time.deltaTime;
                        float moveTime = pMove.pTime / pMove.pDuration;
                        // The Left leg mirrors the Right one, easing from pRight back to pLeft on
                        // the same timing.
                        float movePos = Mathf.SmoothStep(pMove.pPositions.pRight, pMove.pPositions.pLeft, moveTime);

                        pMesh.pTransform.localPosition = new Vector3(movePos, pMesh.pTransform.localPosition.y, pMesh.pTransform.localPosition.z);

                        if (moveTime >= 1)
                            {
                            if (pMove.pDelay.pDuration > 0)
                                {
                                if (pMove.pDelay.pTime == 0)
                                    {
                                    pMove.pDelay.pTime = (moveTime - 1) * pMove.pDuration;
                                    }

                                pMove.pDelay.pTime += Time.deltaTime;

                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                    {
                                    // Once the pause at pLeft ends, the extra time carries over
                                    // and the next leg heads right again.
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDelay.pTime = 0;
                                    pMove.pDirection = enDirection.Right;
                                    }
                                }
                            else
                                {
                                pMove.pTime = (moveTime - 1) * pMove.pDuration;
                                pMove.pDirection = enDirection.Right;
                                }
                            }
                        }

                        break;
                    }

                break;
                }
            }
        }

    protected void mRotate()
        {
        //Check
        switch (pRotation.pMoveType)
            {
            case enMoveType.Linear:
                {
                // The spin adds pSpeed times the frame time each frame. For example, a pSpeed of
                // 90 held for 0.5 s adds 45 degrees. pAngle is never wrapped, so it keeps growing.
                float angle = pRotation.pSpeed * Time.deltaTime;
                pAngle += angle;

                switch (pRotation.pDirection)
                    {
                    // A positive Z Euler angle turns counter-clockwise in Unity's default 2D view,
                    // so CW applies the negated total.
                    case enDirection.CW: { pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, -pAngle)); break; }
                    case enDirection.CCW: { pMesh.pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, pAngle)); break; }
                    }
                }
                // Rotation types other than Linear leave the mesh's rotation untouched.
                break;
            }
        }

    //Update
    void Update()
        {
        // Nothing animates while the prop is disabled or the game is not running. Move runs before
        // rotate, and the two touch separate mesh properties.
        if (pEnabled && clGameData.pGame.pRunning)
            {
            //Object Move
            mMove();

            //Object Rotate
            mRotate();

            //Out of Bounds
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
                {
                // The prop is switched off once the root's y falls below the camera's y minus
                // pAperture.pBottom. For example, with the camera at y 10 and pBottom 6, that
                // happens below y 4. An inactive GameObject gets no more Update calls.
                gameObject.SetActive(false);
                }
            }
        }
    }
