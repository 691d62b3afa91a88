/*
 * Recycles a fixed pool of collectible point objects along the path. mSetPoints moves each pooled
 * point that has dropped below the camera's lower edge to the next slot cDISTANCE higher. The
 * slot's position comes from the player's spline projection, and placement stops once the next
 * slot would reach the pattern end height pPatternPosY. mReset parks every point at y -100 with
 * its collider off, which leaves them all below the camera and ready for reuse.
 */
using UnityEngine;

public class clPointsManager : MonoBehaviour
{
    private const float cDISTANCE = 5f;

    [System.Serializable]
    public struct stPoint
    {
        public Transform pTransform;
        public Collider2D pCollider;
    }

    private Dreamteck.Splines.SplineResult pResult;
    private float pPatternPosY;
    private float pPosY;

    public stPoint[] pPoints;

    public void mReset()
    {
        for (int vCntr = 0; vCntr < pPoints.Length; vCntr++)
        {
            pPoints[vCntr].pTransform.position = new Vector3(0, -100, 0);
            pPoints[vCntr].pTransform.rotation = Quaternion.identity;
            pPoints[vCntr].pCollider.enabled = false;
        }

        pPatternPosY = 27f;
        pPosY = 0f;
    }
    
    public void mSetPatternPositionY(float aPatternPosY)
    {
        pPatternPosY = aPatternPosY;
    }

    public void mSetPoints()
    {
        // Camera centre minus half the full view height gives the bottom edge of the view.
        float vCamPositionY = clGameRefs.pMainCamera.pTransform.position.y - (clGameRefs.pMainCamera.pScript.pAperture.pBottom / 2);
        for (int vCntr = 0; vCntr < pPoints.Length; vCntr++)
        {
            // Stops at the first slot that would reach the pattern end; with pPosY 20 and pattern
            // end 27, a point goes to 25, and the next slot, 30, breaks the loop.
            if (pPosY + cDISTANCE < pPatternPosY)
            {
                if (pPoints[vCntr].pTransform.position.y < vCamPositionY)
                {
                    pPosY += cDISTANCE;
                    pResult = clGameRefs.pPlayer.pScript.mGetSplineResult(pPosY);

                    pPoints[vCntr].pTransform.position = pResult.position;
                    // The path direction is used as the up vector so each point lines up with the
                    // path at its slot.
                    pPoints[vCntr].pTransform.localRotation = Quaternion.LookRotation(transform.forward, pResult.direction);

                    pPoints[vCntr].pCollider.enabled = true;
                }
            }
            else { break; }
        }
    }

    private void Awake()
    {
        clGameRefs.pPointsManager = this;
        pPatternPosY = 27f;
    }
}
