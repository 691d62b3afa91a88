/*
 * Drives a pooled hazard whose six-vertex mesh widens and narrows sideways, in some behaviors
 * while also rotating, and keeps its 2D collider matched to the mesh. mDefaults prepares each use.
 * It places the object, restores the mesh to the vertices cached on first use, and rebuilds the
 * collider from them. It then runs the base mSetMove, mSetRotate and mSetMorph calls, after which
 * mApplyBehavior picks the morph entries and rotation. On each running frame Update calls mMorph,
 * which advances the morph timers, rewrites the edge vertices from the cached originals and
 * re-syncs the collider. It then calls mRotate and deactivates the object once it drops below the
 * camera's lower edge.
 */
using UnityEngine;

public class clHazard_G : clHazard
{
    /// <summary>
    /// Indices into the mesh's vertex array. mMorph always shifts the three right indices together
    /// or the three left indices together, so the mesh asset must keep this vertex order.
    /// </summary>
    private const int cMESH_VERTICE_LEFT_TOP = 3;
    private const int cMESH_VERTICE_LEFT_MIDDLE = 2;
    private const int cMESH_VERTICE_LEFT_BOTTOM = 5;
    private const int cMESH_VERTICE_RIGHT_TOP = 0;
    private const int cMESH_VERTICE_RIGHT_MIDDLE = 1;
    private const int cMESH_VERTICE_RIGHT_BOTTOM = 4;

    /// <summary>
    /// Filled once, on the first mDefaults. Every morph offset is added to these values rather than
    /// to the current mesh, so offsets never build up across frames or across reuses of the pooled
    /// object.
    /// </summary>
    private Vector3[] pVertices;          //Original vertices

    public MeshFilter pMeshFilter;                           //Hazard mesh filter
    public PolygonCollider2D pCollider;                      //Hazard collider

    /// <summary>
    /// Points for collider path 0, in path order: right top, right bottom, left bottom, left top.
    /// The two middle vertices are left out. mSetCollider indexes this array by path point, so path
    /// 0 may hold at most four points.
    /// </summary>
    private readonly int[] cMESH_VERTICES_COLLIDER = new int[] { cMESH_VERTICE_RIGHT_TOP, cMESH_VERTICE_RIGHT_BOTTOM, cMESH_VERTICE_LEFT_BOTTOM, cMESH_VERTICE_LEFT_TOP };

    //CONSTRUCTOR
    public clHazard_G() { }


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
        // The whole object takes the spawn angle. The mesh child's local rotation is cleared here
        // and set again to the rotation start angle at the end of mDefaults.
        pTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, pAngle));
        pMesh.localRotation = Quaternion.identity;

        //Set vertices
        mSetVertices();

        //Set collider
        mSetCollider();

        //Set behavior
        mSetMove();
        // By now the mesh and collider already match the cached shape. mApplyBehavior runs after
        // these base calls, so the pMorph array and rotation it sets are the ones the frame
        // updates use.
        mSetRotate();
        mSetMorph();
        mApplyBehavior();

        //Change material
        mChangeMaterial(1, 0);

        //Set rotation and enable
        pAngle = pRotation.pAngle.pStart;
        // This is read only after mApplyBehavior, so pRotation holds the chosen behavior's start
        // angle when that behavior set one.
        pMesh.localRotation = Quaternion.Euler(new Vector3(0f, 0f, pRotation.pAngle.pStart));
        // Update does nothing until this flag is true, so it is set as the last step.
        pEnabled = true;
    }

    /// <summary>
    /// On the first call this caches the mesh's vertices. On later calls, which come from a pooled
    /// reuse, it writes the cache back so morph offsets from the previous use are cleared. Unity's
    /// mesh.vertices returns a copy, which is why the restored array is assigned back and the
    /// bounds are recalculated.
    /// </summary>
    private void mSetVertices()
    {
        //Set original vertices
        if (pVertices == null)
        {
            pVertices = new Vector3[pMeshFilter.mesh.vertices.Length];
            for (int lNum = 0; lNum < pVertices.Length; lNum++)
            {
                pVertices[lNum] = pMeshFilter.mesh.vertices[lNum];
            }
        }
        else
        {
            //Reset vertices
            Vector3[] lVertices = pMeshFilter.mesh.vertices;
            for (int lNum = 0; lNum < pVertices.Length; lNum++)
            {
                lVertices[lNum] = pVertices[lNum];
            }
            pMeshFilter.mesh.vertices = lVertices;
            pMeshFilter.mesh.RecalculateBounds();
        }
    }

    /// <summary>
    /// Copies the x and y of the chosen mesh vertices into collider path 0 and drops z, so the 2D
    /// collision shape follows the mesh. GetPath returns an array that only takes effect once it is
    /// passed back through SetPath. mMorph calls this every frame after deforming the mesh.
    /// </summary>
    private void mSetCollider()
    {
        Vector2[] lPath = pCollider.GetPath(0);
        for (int lNum = 0; lNum < lPath.Length; lNum++)
        {
            int lVerticeNum = cMESH_VERTICES_COLLIDER[lNum];
            lPath[lNum].x = pMeshFilter.mesh.vertices[lVerticeNum].x;
            lPath[lNum].y = pMeshFilter.mesh.vertices[lVerticeNum].y;
        }
        pCollider.SetPath(0, lPath);
    }

    /// <summary>
    /// Picks the morph entries and rotation for each behavior. A and B move one side, and C and D
    /// do the same with a linear counter-clockwise rotation. E, F and G move both sides, with F and
    /// G adding a ping-pong rotation, and H moves the left side. Every entry starts in Expand. All
    /// distance and duration arguments are positive, so each cycle opens by pushing edges outward.
    /// A behavior not listed here leaves pMorph as the base mSetMorph left it.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                // The array length must be one more than the highest index passed to mSetMorph,
                // because mMorph visits every entry.
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Right, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f));
                break;

            case enBehavior.B:
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f));
                break;

            case enBehavior.C:
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Right, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.25f, 1f), new stMorphType(new stDelay(0f, 0f), 0.25f, 1f));
                mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0f, 0f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 0f, 180f);
                break;

            case enBehavior.D:
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.25f, 1f), new stMorphType(new stDelay(0f, 0f), 0.25f, 1f));
                mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0f, 0f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 0f, 180f);
                break;

            case enBehavior.E:
                // The two entries edit different vertices of the same array, one per side, so both
                // edges move at once without overwriting each other.
                pMorph = new stMorph[2];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Right, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f));
                mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f), new stMorphType(new stDelay(0f, 0f), 0.5f, 2f));
                break;

            case enBehavior.F:
                pMorph = new stMorph[2];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Right, 0f, new stDelay(0f, 0.25f), new stMorphType(new stDelay(0f, 0f), 0.25f, 0.2f), new stMorphType(new stDelay(0f, 0f), 0.25f, 0.2f));
                mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 0.25f), new stMorphType(new stDelay(0f, 0f), 0.25f, 0.2f), new stMorphType(new stDelay(0f, 0f), 0.25f, 0.2f));
                mSetRotation(enMoveType.PingPong, enDirection.CCW, new stAngle(0f, 180f), new stRadius(0f, 0f), new stDelay(0f, 0.5f), 0f, 0.5f, 0f);
                break;

            case enBehavior.G:
                pMorph = new stMorph[2];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Right, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f));
                mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f));
                mSetRotation(enMoveType.PingPong, enDirection.CCW, new stAngle(0f, 90f), new stRadius(0f, 0f), new stDelay(0f, 0.5f), 0f, 0.25f, 0f);
                break;

            case enBehavior.H:
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f));
                break;
        }
    }
    /// <summary>
    /// Each entry first waits out its own pDelay, then alternates between the Expand and Contract
    /// phases, and each phase waits on its own delay before moving. Within a phase, pTime divided
    /// by the phase duration gives a factor, and SmoothStep turns that factor into an offset from
    /// the cached vertex x. For example, with a duration of 0.5 and pTime 0.25, the factor is 0.5
    /// and the offset is exactly half the distance.
    /// </summary>
    private void mMorph()
    {
        // mesh.vertices returns a copy, so all entries write into this one array, which is
        // assigned back once after the loop.
        Vector3[] lVertices = pMeshFilter.mesh.vertices;
        for (int lNum = 0; lNum < pMorph.Length; lNum++)
        {
            // This entry-level delay timer is not reset anywhere in this class, so it only holds
            // back the entry's first cycle.
            if (pMorph[lNum].pDelay.pTime < pMorph[lNum].pDelay.pDuration)
            {
                pMorph[lNum].pDelay.pTime += Time.deltaTime;
            }
            else
            {
                switch (pMorph[lNum].pCtrl)
                {
                    case enMorphCtrl.Expand:
                        if (pMorph[lNum].pExpand.pDelay.pTime < pMorph[lNum].pExpand.pDelay.pDuration)
                        {
                            pMorph[lNum].pExpand.pDelay.pTime += Time.deltaTime;
                        }
                        else
                        {
                            pMorph[lNum].pTime += Time.deltaTime;
                            // A frame that runs past the end gives a factor above 1. SmoothStep
                            // clamps it, so the last frame lands exactly on the full distance.
                            float lFactor = pMorph[lNum].pTime / pMorph[lNum].pExpand.pDuration;
                            float lDistance = Mathf.SmoothStep(0f, pMorph[lNum].pExpand.pDistance, lFactor);
                            switch (pMorph[lNum].pSide)
                            {
                                case enMorphSide.Right:
                                    // Right vertices move by plus the distance and left vertices
                                    // by minus it, so a positive distance always pushes that edge
                                    // outward from its cached position.
                                    lVertices[cMESH_VERTICE_RIGHT_TOP].x = pVertices[cMESH_VERTICE_RIGHT_TOP].x + lDistance;
                                    lVertices[cMESH_VERTICE_RIGHT_MIDDLE].x = pVertices[cMESH_VERTICE_RIGHT_MIDDLE].x + lDistance;
                                    lVertices[cMESH_VERTICE_RIGHT_BOTTOM].x = pVertices[cMESH_VERTICE_RIGHT_BOTTOM].x + lDistance;
                                    break;

                                case enMorphSide.Left:
                                    lVertices[cMESH_VERTICE_LEFT_TOP].x = pVertices[cMESH_VERTICE_LEFT_TOP].x - lDistance;
                                    lVertices[cMESH_VERTICE_LEFT_MIDDLE].x = pVertices[cMESH_VERTICE_LEFT_MIDDLE].x - lDistance;
                                    lVertices[cMESH_VERTICE_LEFT_BOTTOM].x = pVertices[cMESH_VERTICE_LEFT_BOTTOM].x - lDistance;
                                    break;
                            }
                            // At the end of the phase, pTime and this phase's delay timer are
                            // cleared so the phase can wait again on its next turn. Any time past
                            // the duration is dropped.
                            if (lFactor >= 1f)
                            {
                                pMorph[lNum].pTime = 0f;
                                pMorph[lNum].pExpand.pDelay.pTime = 0f;
                                pMorph[lNum].pCtrl = enMorphCtrl.Contract;
                            }
                        }
                        break;

                    case enMorphCtrl.Contract:
                        if (pMorph[lNum].pContract.pDelay.pTime < pMorph[lNum].pContract.pDelay.pDuration)
                        {
                            pMorph[lNum].pContract.pDelay.pTime += Time.deltaTime;
                        }
                        else
                        {
                            pMorph[lNum].pTime += Time.deltaTime;
                            float lFactor = pMorph[lNum].pTime / pMorph[lNum].pContract.pDuration;
                            // Contract eases from its distance back to 0, returning the edge to
                            // its cached x. mApplyBehavior passes equal values to both phases, so
                            // the edge starts from where Expand left it.
                            float lDistance = Mathf.SmoothStep(pMorph[lNum].pContract.pDistance, 0f, lFactor);
                            switch (pMorph[lNum].pSide)
                            {
                                case enMorphSide.Right:
                                    lVertices[cMESH_VERTICE_RIGHT_TOP].x = pVertices[cMESH_VERTICE_RIGHT_TOP].x + lDistance;
                                    lVertices[cMESH_VERTICE_RIGHT_MIDDLE].x = pVertices[cMESH_VERTICE_RIGHT_MIDDLE].x + lDistance;
                                    lVertices[cMESH_VERTICE_RIGHT_BOTTOM].x = pVertices[cMESH_VERTICE_RIGHT_BOTTOM].x + lDistance;
                                    break;

                                case enMorphSide.Left:
                                    lVertices[cMESH_VERTICE_LEFT_TOP].x = pVertices[cMESH_VERTICE_LEFT_TOP].x - lDistance;
                                    lVertices[cMESH_VERTICE_LEFT_MIDDLE].x = pVertices[cMESH_VERTICE_LEFT_MIDDLE].x - lDistance;
                                    lVertices[cMESH_VERTICE_LEFT_BOTTOM].x = pVertices[cMESH_VERTICE_LEFT_BOTTOM].x - lDistance;
                                    break;
                            }
                            if (lFactor >= 1f)
                            {
                                pMorph[lNum].pTime = 0f;
                                pMorph[lNum].pContract.pDelay.pTime = 0f;
                                pMorph[lNum].pCtrl = enMorphCtrl.Expand;
                            }
                        }
                        break;
                }
            }
        }

        // The array is written back every frame, even while every entry is still waiting. The
        // bounds are recalculated so they match the deformed size, and the collider is rebuilt to
        // match the new shape.
        pMeshFilter.mesh.vertices = lVertices;
        pMeshFilter.mesh.RecalculateBounds();
        mSetCollider();

    }

    private void Update()
    {
        // Only morph and rotation advance here. This class never calls mMove, so the hazard stays
        // at its spawn position.
        if (pEnabled && clGameData.pGame.pRunning)
        {
            mMorph();
            mRotate();

            //End and put again into the pool
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                // The object is only deactivated here. When it is reused, mDefaults restores the
                // mesh, collider and timers.
                gameObject.SetActive(false);
            }
        }
    }

}
