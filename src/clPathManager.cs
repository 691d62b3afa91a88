/*
 * Owns the Dreamteck spline that forms the player's path and rewrites its control points in
 * batches as the level extends. Start snapshots the initial world positions, so mReset can restore
 * them, zero the batch counter and hide the renderer. mUpdatePath writes the first batch from
 * point 0 and the second from point 11. Each later batch goes into the upper segment after that
 * segment is shifted down. The points are then committed and re-rendered with the main camera.
 * Awake publishes the object as clGameRefs.pPathManager.
 */
using Dreamteck.Splines;
using UnityEngine;

public class clPathManager : MonoBehaviour
{
    private int pUpdateCount;

    private Vector3[] pPoints;
    private SplinePoint[] pBackupPoints, pCurrentPoints;

    public MeshRenderer pRenderer;
    public SplineComputer pComputer;
    public SplineRenderer pSRender;
    
    public void mShowPath()
    {
        pRenderer.enabled = true;
    }

    public void mHidePath()
    {
        pRenderer.enabled = false;
    }

    public void mReset()
    {
        // Positions are edited in the returned array and written back with SetPoints, so the point
        // count and other point data stay as they were.
        pCurrentPoints = pComputer.GetPoints(Dreamteck.Splines.SplineComputer.Space.World);
        for (int vCntr = 0; vCntr < pComputer.pointCount; vCntr++)
        {
            pCurrentPoints[vCntr].position = pPoints[vCntr];
        }
        pComputer.SetPoints(pCurrentPoints, Dreamteck.Splines.SplineComputer.Space.World);

        pUpdateCount = 0;

        pRenderer.enabled = false;
    }

    private void mRenderClip()
    {
        // Projects the player's last published position onto the rendered spline to get how far
        // along it the player is, as a 0 to 1 percent.
        double vClip = pSRender.Project(clGameData.pPlayer.pPosition, 0d, 1d).percent;

        Debug.Log("Percent: " + vClip);

        // Shows a window from 0.1 behind to 0.3 ahead of the player; at percent 0.5 the visible
        // stretch runs from 0.4 to 0.8.
        pSRender.clipTo = (vClip + 0.3f);
        pSRender.clipFrom = (vClip - 0.1f);
    }

    public void mUpdatePath(Vector3[] aPoints)
    {

        pCurrentPoints = pComputer.GetPoints(Dreamteck.Splines.SplineComputer.Space.World);

        if (pUpdateCount == 0)
        {
            for (int vCntr = 0; vCntr < aPoints.Length; vCntr++)
            {
                pCurrentPoints[vCntr].position = aPoints[vCntr];
            }
        }
        if (pUpdateCount == 1)
        {
            int vIter = 0;
            // The second batch lands from index 11 upward, so the spline needs at least 11 plus
            // the batch length points.
            for (int vCntr = 11; vCntr < 11 + aPoints.Length; vCntr++)
            {
                pCurrentPoints[vCntr].position = aPoints[vIter];
                vIter++;
            }
        }
        // Later updates shift the upper segment (points 12 to 22) down into 1 to 11 and write the
        // new batch into 12 to 22, point 0 taking point 11; a batch must have at least 11 points.
        if (pUpdateCount > 1)
        {
            pBackupPoints = pComputer.GetPoints(Dreamteck.Splines.SplineComputer.Space.World);

            // Fills indices 22 down to 12 from the end of the batch, so with 11 points aPoints[10]
            // goes to 22 and aPoints[0] to 12, and any earlier entries of a longer batch are
            // ignored.
            int vIter = aPoints.Length - 1;
            for (int vCntr = 11 * 2; vCntr >= 12; vCntr--)
            {
                pCurrentPoints[vCntr].position = aPoints[vIter];
                vIter--;
            }
            // The shift reads from pBackupPoints because indices 12 to 22 of pCurrentPoints
            // already hold the new batch; index 22 moves to 11, 21 to 10, and so on down to 11
            // moving to 0.
            vIter = 11 * 2;

            for (int vCntr = 11; vCntr >= 0; vCntr--)
            {
                pCurrentPoints[vCntr].position = pBackupPoints[vIter].position;
                vIter--;
            }
        }

        pUpdateCount++;

        // Commits the edited positions and refreshes the spline mesh with the main camera so the
        // change shows in the same frame.
        pComputer.SetPoints(pCurrentPoints, SplineComputer.Space.World);

        pSRender.RenderWithCamera(Camera.main);
    }

    public SplineComputer mGetComputer()
    {
        return pComputer;
    }

    private void Awake()
    {
        clGameRefs.pPathManager = this;
    }

    private void Start()
    {
        // mReset restores positions from this snapshot, so it relies on Start having run first.
        pPoints = new Vector3[pComputer.pointCount];
        for (int vCntr = 0; vCntr < pComputer.pointCount; vCntr++)
        {
            pPoints[vCntr] = pComputer.GetPoint(vCntr, SplineComputer.Space.World).position;
        }
    }
}
