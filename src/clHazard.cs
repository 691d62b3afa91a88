/*
 * Base class for single-mesh hazards, giving subclasses three helpers: one paints the renderer
 * from the palette, one moves pMesh back and forth on local x or y, and one spins it. mMove reads
 * and updates pMove, and mRotate reads and updates pRotation. Each call advances one frame by
 * Time.deltaTime, so a subclass calls them once per frame. Both follow one pattern: a leg eases
 * from one end to the other over a set duration, can pause at the end, and passes any time beyond
 * the end on to the next leg.
 */
using UnityEngine;

public class clHazard : clMonoBase
{
    /// <summary>
    /// Running angle in degrees for Linear rotation; it grows by speed times frame time and is
    /// never wrapped.
    /// </summary>
    protected float pAngle;
    // TRANSFORM
    public Transform pMesh;
    /// <summary>
    /// Renderer whose material slots mChangeMaterial rewrites; pMesh is the transform that mMove
    /// and mRotate drive.
    /// </summary>
    public Renderer pRenderer;

    /// <summary>
    /// The caller chooses which slot gets color A and which gets color B, and both indices must be
    /// within the renderer's material count. The edited array is assigned back so the change
    /// reaches the renderer.
    /// </summary>
    protected void mChangeMaterial(int aA, int aB)
    {
        // Mesh
        Material[] _Materials = pRenderer.sharedMaterials;
        _Materials[aA] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
        _Materials[aB] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);
        pRenderer.sharedMaterials = _Materials;
    }

    /// <summary>
    /// Only PingPong moves the mesh. Left and Right ease local x between pLeft and pRight, Up and
    /// Down ease local y between pUp and pDown, and each direction hands off to its opposite. Any
    /// other type leaves the mesh where it is.
    /// </summary>
    protected void mMove()
    {
        switch (pMove.pType)
        {
            case enMoveType.PingPong:
                switch (pMove.pDirection)
                {
                    // Right eases from pLeft to pRight; SmoothStep clamps alpha, so the mesh holds
                    // at pRight while alpha stays at 1 or more.
                    case enDirection.Right:
                        pMove.pTime += Time.deltaTime;
                        float _Alpha = pMove.pTime / pMove.pDuration;
                        float x = Mathf.SmoothStep(pMove.pPositions.pLeft, pMove.pPositions.pRight, _Alpha);
                        pMesh.localPosition = new Vector3(x, pMesh.localPosition.y, pMesh.localPosition.z);
                        if (_Alpha >= 1)
                        {
                            if (pMove.pDelay.pDuration > 0)
                            {
                                // On the first paused frame, the delay timer is seeded with the
                                // time already past the end, which is alpha minus 1 times the
                                // duration. For example, duration 1 and a leg timer of 1.05 seed
                                // it with 0.05. Later frames skip this because the timer is no
                                // longer zero.
                                if (pMove.pDelay.pTime == 0)
                                {
                                    pMove.pDelay.pTime = (_Alpha - 1) * pMove.pDuration;
                                }
                                // While paused, the leg timer also keeps growing, which keeps
                                // alpha at 1 or more, so this branch runs every frame until the
                                // pause ends.
                                pMove.pDelay.pTime += Time.deltaTime;
                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                {
                                    // The time past the delay carries into the next leg before
                                    // the delay time goes back to zero.
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDelay.pTime = 0;
                                    pMove.pDirection = enDirection.Left;
                                }
                            }
                            else
                            {
                                // With no pause, the extra time carries over directly: duration 2
                                // and a leg timer of 2.03 start the Left leg at 0.03.
                                pMove.pTime = (_Alpha - 1) * pMove.pDuration;
                                pMove.pDirection = enDirection.Left;
                            }
                        }
                        break;
                    // Left mirrors Right, easing from pRight back to pLeft and then turning Right.
                    case enDirection.Left:
                        pMove.pTime += Time.deltaTime;
                        _Alpha = pMove.pTime / pMove.pDuration;
                        x = Mathf.SmoothStep(pMove.pPositions.pRight, pMove.pPositions.pLeft, _Alpha);
                        pMesh.localPosition = new Vector3(x, pMesh.localPosition.y, pMesh.localPosition.z);
                        if (_Alpha >= 1)
                        {
                            if (pMove.pDelay.pDuration > 0)
                            {
                                if (pMove.pDelay.pTime == 0)
                                {
                                    pMove.pDelay.pTime = (_Alpha - 1) * pMove.pDuration;
                                }
                                pMove.pDelay.pTime += Time.deltaTime;
                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                {
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDelay.pTime = 0;
                                    pMove.pDirection = enDirection.Right;
                                }
                            }
                            else
                            {
                                pMove.pTime = (_Alpha - 1) * pMove.pDuration;
                                pMove.pDirection = enDirection.Right;
                            }
                        }
                        break;
                    // Down and Up do the same on local y and leave x and z as they are; Down eases
                    // from pUp to pDown and then turns Up.
                    case enDirection.Down:
                        pMove.pTime += Time.deltaTime;
                        _Alpha = pMove.pTime / pMove.pDuration;
                        float y = Mathf.SmoothStep(pMove.pPositions.pUp, pMove.pPositions.pDown, _Alpha);
                        pMesh.localPosition = new Vector3(pMesh.localPosition.x, y, pMesh.localPosition.z);
                        if (_Alpha >= 1)
                        {
                            if (pMove.pDelay.pDuration > 0)
                            {
                                if (pMove.pDelay.pTime == 0)
                                {
                                    pMove.pDelay.pTime = (_Alpha - 1) * pMove.pDuration;
                                }
                                pMove.pDelay.pTime += Time.deltaTime;
                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                {
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDelay.pTime = 0;
                                    pMove.pDirection = enDirection.Up;
                                }
                            }
                            else
                            {
                                pMove.pTime = (_Alpha - 1) * pMove.pDuration;
                                pMove.pDirection = enDirection.Up;
                            }
                        }
                        break;
                    case enDirection.Up:
                        pMove.pTime += Time.deltaTime;
                        _Alpha = pMove.pTime / pMove.pDuration;
                        y = Mathf.SmoothStep(pMove.pPositions.pDown, pMove.pPositions.pUp, _Alpha);
                        pMesh.localPosition = new Vector3(pMesh.localPosition.x, y, pMesh.localPosition.z);
                        if (_Alpha >= 1)
                        {
                            if (pMove.pDelay.pDuration > 0)
                            {
                                if (pMove.pDelay.pTime == 0)
                                {
                                    pMove.pDelay.pTime = (_Alpha - 1) * pMove.pDuration;
                                }
                                pMove.pDelay.pTime += Time.deltaTime;
                                if (pMove.pDelay.pTime >= pMove.pDelay.pDuration)
                                {
                                    pMove.pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration;
                                    pMove.pDelay.pTime = 0;
                                    pMove.pDirection = enDirection.Down;
                                }
                            }
                            else
                            {
                                pMove.pTime = (_Alpha - 1) * pMove.pDuration;
                                pMove.pDirection = enDirection.Down;
                            }
                        }
                        break;
                }
                break;
            case enMoveType.Spline:
                break;
        }
    }

    /// <summary>
    /// Spins pMesh about its local z axis according to pRotation.pMoveType. Linear turns without
    /// end at a set speed, PingPong eases between two angles and back, and Step eases the same way
    /// but keeps its direction. Any other type leaves the rotation alone.
    /// </summary>
    protected void mRotate()
    {
        switch (pRotation.pMoveType)
        {
            case enMoveType.Linear:
                // Example: speed 90 and a 0.5 s frame add 45 to pAngle; CW then sets z to -45 and
                // CCW sets it to 45. The direction only picks the sign applied to the same pAngle.
                float _Angle = pRotation.pSpeed * Time.deltaTime;
                pAngle += _Angle;
                switch (pRotation.pDirection)
                {
                    case enDirection.CW:
                        pMesh.localRotation = Quaternion.Euler(new Vector3(0, 0, -pAngle));
                        break;
                    case enDirection.CCW:
                        pMesh.localRotation = Quaternion.Euler(new Vector3(0, 0, pAngle));
                        break;
                }
                break;
            case enMoveType.PingPong:
                switch (pRotation.pDirection)
                {
                    // CCW eases from pAngle.pStart to pAngle.pEnd and then hands off to CW, which
                    // eases back; the pause and carry-over work as in mMove.
                    case enDirection.CCW:
                        pRotation.pTime += Time.deltaTime;
                        float _Alpha = pRotation.pTime / pRotation.pDuration;
                        float newAngle = Mathf.SmoothStep(pRotation.pAngle.pStart, pRotation.pAngle.pEnd, _Alpha);
                        pMesh.localRotation = Quaternion.Euler(new Vector3(0, 0, newAngle));
                        if (_Alpha >= 1)
                        {
                            if (pRotation.pDelay.pDuration > 0)
                            {
                                if (pRotation.pDelay.pTime == 0)
                                {
                                    pRotation.pDelay.pTime = (_Alpha - 1) * pRotation.pDuration;
                                }
                                pRotation.pDelay.pTime += Time.deltaTime;
                                if (pRotation.pDelay.pTime >= pRotation.pDelay.pDuration)
                                {
                                    pRotation.pTime = pRotation.pDelay.pTime - pRotation.pDelay.pDuration;
                                    pRotation.pDelay.pTime = 0;
                                    pRotation.pDirection = enDirection.CW;
                                }
                            }
                            else
                            {
                                pRotation.pTime = (_Alpha - 1) * pRotation.pDuration;
                                pRotation.pDirection = enDirection.CW;
                            }
                        }
                        break;
                    case enDirection.CW:
                        pRotation.pTime += Time.deltaTime;
                        _Alpha = pRotation.pTime / pRotation.pDuration;
                        newAngle = Mathf.SmoothStep(pRotation.pAngle.pEnd, pRotation.pAngle.pStart, _Alpha);
                        pMesh.localRotation = Quaternion.Euler(new Vector3(0, 0, newAngle));
                        if (_Alpha >= 1)
                        {
                            if (pRotation.pDelay.pDuration > 0)
                            {

                                if (pRotation.pDelay.pTime == 0)
                                {
                                    pRotation.pDelay.pTime = (_Alpha - 1) * pRotation.pDuration;
                                }
                                pRotation.pDelay.pTime += Time.deltaTime;
                                if (pRotation.pDelay.pTime >= pRotation.pDelay.pDuration)
                                {
                                    pRotation.pTime = pRotation.pDelay.pTime - pRotation.pDelay.pDuration;
                                    pRotation.pDelay.pTime = 0;
                                    pRotation.pDirection = enDirection.CCW;
                                }
                            }
                            else
                            {
                                pRotation.pTime = (_Alpha - 1) * pRotation.pDuration;
                                pRotation.pDirection = enDirection.CCW;
                            }
                        }
                        break;
                }
                break;
            // Step uses the same easing and pause but never changes direction. After each pause
            // the timer restarts from the carried-over time, so the mesh goes back to the first
            // angle and eases to the second again. Without a pause nothing resets the timer, so
            // after the first leg the mesh holds the second angle.
            case enMoveType.Step:
                switch (pRotation.pDirection)
                {
                    case enDirection.CCW:
                        pRotation.pTime += Time.deltaTime;
                        float _Alpha = pRotation.pTime / pRotation.pDuration;
                        float newAngle = Mathf.SmoothStep(pRotation.pAngle.pStart, pRotation.pAngle.pEnd, _Alpha);
                        pMesh.localRotation = Quaternion.Euler(new Vector3(0, 0, newAngle));
                        if (_Alpha >= 1)
                        {
                            if (pRotation.pDelay.pDuration > 0)
                            {
                                if (pRotation.pDelay.pTime == 0)
                                {
                                    pRotation.pDelay.pTime = (_Alpha - 1) * pRotation.pDuration;
                                }
                                pRotation.pDelay.pTime += Time.deltaTime;
                                if (pRotation.pDelay.pTime >= pRotation.pDelay.pDuration)
                                {
                                    pRotation.pTime = pRotation.pDelay.pTime - pRotation.pDelay.pDuration;
                                    pRotation.pDelay.pTime = 0;
                                }
                            }
                        }
                        break;
                    // CW runs the same step from pAngle.pEnd to pAngle.pStart.
                    case enDirection.CW:
                        pRotation.pTime += Time.deltaTime;
                        _Alpha = pRotation.pTime / pRotation.pDuration;
                        newAngle = Mathf.SmoothStep(pRotation.pAngle.pEnd, pRotation.pAngle.pStart, _Alpha);
                        pMesh.localRotation = Quaternion.Euler(new Vector3(0, 0, newAngle));
                        if (_Alpha >= 1)
                        {
                            if (pRotation.pDelay.pDuration > 0)
                            {
                                if (pRotation.pDelay.pTime == 0)
                                {
                                    pRotation.pDelay.pTime = (_Alpha - 1) * pRotation.pDuration;
                                }
                                pRotation.pDelay.pTime += Time.deltaTime;
                                if (pRotation.pDelay.pTime >= pRotation.pDelay.pDuration)
                                {
                                    pRotation.pTime = pRotation.pDelay.pTime - pRotation.pDelay.pDuration;
                                    pRotation.pDelay.pTime = 0;
                                }
                            }
                        }
                        break;
                }
                break;
        }
    }
}
