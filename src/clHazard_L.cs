/*
 * Drives a hazard whose child mesh turns around the root's position in the z plane. It can spin
 * steadily, swing between two angles with eased motion, or circle on a radius that grows and
 * shrinks. mDefaults copies the spawn arguments and lets mApplyBehavior fill pRotation. It then
 * places the mesh from those settings and zeroes the clocks pTime, pRadiusTime and pRadiusAcc that
 * mRotateEX advances each frame from Update.
 */
using UnityEngine;

public class clHazard_L : clHazard
{
    private float pTime;
    private float pRadiusTime;
    private float pRadiusAcc;

    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
    {
        pType = aType;
        pID = aID;
        pAngle = aAngle;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;

        pTransform.position = aPosition;
        // The root keeps identity rotation, so aAngle does not turn this object; all turning
        // happens on pMesh.
        pTransform.rotation = Quaternion.identity;

        mSetMove();
        mSetRotate();
        mSetMorph();

        // mApplyBehavior has to run before the mesh is placed below, because the offset side and
        // the start angle come from the pRotation it fills. Behavior H sets nothing and keeps what
        // the mSet* calls left.
        mApplyBehavior();
        mChangeMaterial(1, 0);

        pMesh.localPosition = Vector3.zero;
        pMesh.localRotation = Quaternion.identity;
        // A positive pDistCenter moves the mesh off the pivot: to +x for CCW and to -x for CW.
        // RotateAround then swings it on a circle of that radius.
        if (pRotation.pDistCenter > 0.0f) pMesh.localPosition = (pRotation.pDirection == enDirection.CCW ? new Vector3(pRotation.pDistCenter, 0.0f, 0.0f) : new Vector3(-pRotation.pDistCenter, 0.0f, 0.0f)); 
        pMesh.RotateAround(pTransform.position, Vector3.forward, pRotation.pAngle.pStart);

        pTime = 0.0f;
        pRadiusTime = 0.0f;
        pRadiusAcc = 0.0f;

        // PingPong frames rotate by the difference from pAngle, so pAngle must equal the start
        // angle the mesh was just turned to. Linear and Spiral never read it.
        pAngle = (pRotation.pMoveType == enMoveType.PingPong ? pRotation.pAngle.pStart : 0.0f);

        pEnabled = true;
    }
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            // A and B spin steadily in opposite directions. C to F swing over a 180-degree arc
            // starting at 0, 180, 90 and 270. G matches A but has a nonzero delay value, which
            // mRotateEX waits out before spinning.
            case enBehavior.A: mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 0.0f, 180.0f); break;
            case enBehavior.B: mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 0.0f, 180.0f); break;
            case enBehavior.C: mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(0.0f, 180.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 1.0f, 0.0f); break;
            case enBehavior.D: mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(180.0f, 360.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 1.0f, 0.0f); break;
            case enBehavior.E: mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(90.0f, 270.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 1.0f, 0.0f); break;
            case enBehavior.F: mSetRotation(enMoveType.PingPong, enDirection.CW, new stAngle(270.0f, 450.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 1.5f, 1.0f, 0.0f); break;
            case enBehavior.G: mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.12f), 1.5f, 0.0f, 180.0f); break;
            case enBehavior.H: break;
        }
    }
    private void mRotateEX()
    {
        // Nothing turns until pDelay.pTime reaches pDelay.pDuration. The frame that crosses it is
        // spent counting, so rotation starts on the next frame.
        if (pRotation.pDelay.pTime < pRotation.pDelay.pDuration)
        {
            pRotation.pDelay.pTime += Time.deltaTime;
            return;
        }

        switch (pRotation.pMoveType)
        {
            case enMoveType.Linear:
                // With a speed of 180 and a 1/60 s frame, the mesh turns 3 degrees.
                float angle = pRotation.pSpeed * Time.deltaTime;

                switch (pRotation.pDirection)
                {
                    case enDirection.CCW: pMesh.RotateAround(pTransform.position, Vector3.forward, angle); break;
                    case enDirection.CW: pMesh.RotateAround(pTransform.position, Vector3.forward, -angle); break;
                }
                break;

            case enMoveType.PingPong:

                switch (pRotation.pDirection)
                {
                    case enDirection.CW:
                        pTime += Time.deltaTime;
                        float t_CW = pTime / pRotation.pDuration;
                        // SmoothStep clamps t, so a leg ends exactly on pEnd, and rotating by the
                        // change from the previous angle keeps the mesh in step. From 0 to 180, t
                        // = 0.5 gives 90.
                        float angle_CW = Mathf.SmoothStep(pRotation.pAngle.pStart, pRotation.pAngle.pEnd, t_CW);
                        float delta_CW = angle_CW - pAngle;
                        pAngle = angle_CW;
                        pMesh.RotateAround(pTransform.position, Vector3.forward, -delta_CW);

                        if (t_CW >= 1.0f)
                        {
                            // Time past the leg's end is dropped, and the direction flip makes the
                            // next frame run the return leg.
                            pTime = 0.0f;
                            pRotation.pDirection = enDirection.CCW;
                        }
                        break;

                    case enDirection.CCW:
                        pTime += Time.deltaTime;
                        float t_CCW = pTime / pRotation.pDuration;

                        float angle_CCW = Mathf.SmoothStep(pRotation.pAngle.pEnd, pRotation.pAngle.pStart, t_CCW);
                        // On the return leg the angle falls, so the difference is taken the other
                        // way round and applied counterclockwise.
                        float delta_CCW = pAngle - angle_CCW;
                        pAngle = angle_CCW;
                        pMesh.RotateAround(pTransform.position, Vector3.forward, delta_CCW);

                        if (t_CCW >= 1.0f)
                        {
                            pTime = 0.0f;
                            pRotation.pDirection = enDirection.CW;
                        }
                        break;
                }
                break;

            case enMoveType.Spiral:

                pRadiusTime += Time.deltaTime;
                float tRadius = pRadiusTime / pRotation.pDuration;
                float radius = Mathf.Lerp(pRotation.pRadius.pStart, pRotation.pRadius.pEnd, tRadius);
                pTime += Time.deltaTime;
                // The orbit angle uses total elapsed time, pRadiusAcc plus the current leg, so it
                // keeps rising while the radius restarts. A speed of 90 after 2 s gives 180
                // degrees.
                float z = (pRadiusAcc + pRadiusTime) * pRotation.pSpeed;

                z = (pRotation.pDirection == enDirection.CW ? -z : z);

                float x = radius * Mathf.Cos(z * Mathf.Deg2Rad);
                float y = radius * Mathf.Sin(z * Mathf.Deg2Rad);
                pMesh.localPosition = new Vector3(x, y, pMesh.localPosition.z);

                if (tRadius >= 1.0f)
                {
                    // Swapping the radius ends makes the next leg run back, so the radius swings
                    // between the two values.
                    float radiusStart = pRotation.pRadius.pStart;
                    pRotation.pRadius.pStart = pRotation.pRadius.pEnd;
                    pRotation.pRadius.pEnd = radiusStart;
                    pRadiusAcc += pRadiusTime;
                    pRadiusTime = 0.0f;
                }
                break;
        }
    }

    private void Update()
    {
        if (pEnabled && clGameData.pGame.pRunning)
        {
            mRotateEX();

            // Once the root falls below the camera's y minus pAperture.pBottom, the object turns
            // its own GameObject off.
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
