/*
 * Drives a pooled hazard whose four-vertex mesh moves its top, right and left vertices outward and
 * back, in some behaviors while swinging back and forth. mDefaults places the object, shifts the
 * mesh child down by a fixed offset, restores the cached vertices and rebuilds the three-point
 * collider. It then lets mApplyBehavior set up the morph entries, the rotation or a larger offset.
 * On each running frame Update calls mMorph, which moves single vertices along y or x from their
 * cached originals and re-syncs the collider. It then calls mRotate and deactivates the object
 * once it is below the camera's lower edge.
 */
using UnityEngine;

public class clHazard_I : clHazard
{

    /// <summary>
    /// Indices into the mesh's vertex array. An Up morph moves only the top vertex in y, and Right
    /// and Left morphs move only the right or left vertex in x. The bottom vertex is never moved.
    /// </summary>
    private const int cMESH_VERTICE_TOP = 2;
    private const int cMESH_VERTICE_LEFT = 3;
    private const int cMESH_VERTICE_BOTTOM = 1;
    private const int cMESH_VERTICE_RIGHT = 0;

    /// <summary>
    /// The default local y offset of the mesh child. mDefaults applies it before mApplyBehavior,
    /// which lets behavior D replace it with -0.5.
    /// </summary>
    private const float cMESH_OFFSET_POS_Y = -0.12f;

    /// <summary>
    /// Filled on the first mDefaults. Morph offsets are always added to these values, never to the
    /// current mesh, so they cannot build up.
    /// </summary>
    private Vector3[] pVertices;                //Original vertices

    public MeshFilter pMeshFilter;                           //Hazard mesh filter
    public PolygonCollider2D pCollider;                      //Hazard collider
    /// <summary>
    /// Changing this transform's local position moves the mesh away from the parent's origin.
    /// </summary>
    public Transform pMeshTrans;                             //Mesh transform to move the axis

    /// <summary>
    /// Collider path order is top, right, left, so the bottom vertex is left out of the collision
    /// shape. mSetCollider indexes this array by path point, so path 0 may hold at most three
    /// points.
    /// </summary>
    private readonly int[] cMESH_VERTICES_COLLIDER = new int[] { cMESH_VERTICE_TOP, cMESH_VERTICE_RIGHT, cMESH_VERTICE_LEFT };

    //CONSTRUCTOR
    public clHazard_I() { }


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
        pMesh.localRotation = Quaternion.identity;
        // This is reapplied on every reuse, so the -0.5 offset from behavior D does not carry into
        // a later use with another behavior.
        pMeshTrans.localPosition = new Vector3(0f, cMESH_OFFSET_POS_Y, 0f);

        //Set vertices
        mSetVertices();

        //Set collider
        mSetCollider();

        //Set behavior
        mSetMove();
        mSetRotate();
        mSetMorph();
        // mApplyBehavior runs after the base setup calls and after the mesh and collider are
        // restored, so its morph entries, rotation and offset are what the frame updates use.
        mApplyBehavior();

        //Change material
        mChangeMaterial(0, 1);

        //Set rotation and enable
        pAngle = pRotation.pAngle.pStart;
        // Read after mApplyBehavior, so this is the chosen behavior's start angle when one was
        // set.
        pMesh.localRotation = Quaternion.Euler(new Vector3(0f, 0f, pRotation.pAngle.pStart));
        // Update does nothing until this flag is true, so it is set last.
        pEnabled = true;
    }

    /// <summary>
    /// The first call caches the mesh vertices, and later calls write the cache back so a reused
    /// object starts unmorphed. Because mesh.vertices returns a copy, the restored array has to be
    /// assigned back.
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
    /// Copies the x and y of the chosen vertices into collider path 0, and SetPath applies the
    /// result. mMorph calls this every frame so collisions follow the moving vertices.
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
    /// A runs three entries, one each on the top, right and left vertex. B and C run only the top
    /// vertex, and C adds a ping-pong rotation with stAngle(-45, 45). D assigns no morph entries
    /// here and only sets a ping-pong rotation with stAngle(-90, 90), after moving the mesh child
    /// down to -0.5.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            case enBehavior.A:
                // The three entries target different vertices and differ in their second stDelay
                // value (0, 0.2, 0.4). They can all write the one vertex array without clashing.
                pMorph = new stMorph[3];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0f, new stDelay(0f, 0f), new stMorphType(new stDelay(0f, 0f), 0.2f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f));
                mSetMorph(1, enMorphCtrl.Expand, enMorphSide.Right, 0f, new stDelay(0f, 0.2f), new stMorphType(new stDelay(0f, 0f), 0.2f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f));
                mSetMorph(2, enMorphCtrl.Expand, enMorphSide.Left, 0f, new stDelay(0f, 0.4f), new stMorphType(new stDelay(0f, 0f), 0.2f, 1f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1f));
                break;

            case enBehavior.B:
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0f, new stDelay(0f, 0f), new stMorphType(new stDelay(0f, 0f), 0.2f, 1.2f), new stMorphType(new stDelay(0f, 0f), 0.5f, 1.2f));
                break;

            case enBehavior.C:
                pMorph = new stMorph[1];
                mSetMorph(0, enMorphCtrl.Expand, enMorphSide.Up, 0f, new stDelay(0f, 0f), new stMorphType(new stDelay(0f, 0f), 0.4f, 1f), new stMorphType(new stDelay(0f, 0f), 0.4f, 1f));
                mSetRotation(enMoveType.PingPong, enDirection.CCW, new stAngle(-45f, 45f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 2f, 0f);
                break;

            case enBehavior.D:
                pMeshTrans.localPosition = new Vector3(0f, -0.5f, 0f);
                mSetRotation(enMoveType.PingPong, enDirection.CCW, new stAngle(-90f, 90f), new stRadius(0f, 0f), new stDelay(0f, 0f), 0f, 2f, 0f);
                break;

        }
    }
    /// <summary>
    /// Runs the same per-entry delay, Expand and Contract cycle as the six-vertex hazard, but each
    /// side moves a single vertex. For example, an Up entry at offset d sets the top y to the
    /// cached y plus d.
    /// </summary>
    private void mMorph()
    {
        // mesh.vertices returns a copy, so all changes go into this array, which is written back
        // once after the loop.
        Vector3[] lVertices = pMeshFilter.mesh.vertices;
        for (int lNum = 0; lNum < pMorph.Length; lNum++)
        {
            // This first delay is never reset in this class, so it only holds back the entry's
            // first cycle.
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
                            // SmoothStep clamps factors above 1, so the final frame of a phase
                            // lands exactly on the full distance.
                            float lFactor = pMorph[lNum].pTime / pMorph[lNum].pExpand.pDuration;
                            float lDistance = Mathf.SmoothStep(0f, pMorph[lNum].pExpand.pDistance, lFactor);
                            switch (pMorph[lNum].pSide)
                            {
                                case enMorphSide.Up:
                                    // Up adds to y and Right adds to x, while Left subtracts. A
                                    // positive distance therefore always pushes the vertex
                                    // outward.
                                    lVertices[cMESH_VERTICE_TOP].y = pVertices[cMESH_VERTICE_TOP].y + lDistance;
                                    break;

                                case enMorphSide.Right:
                                    lVertices[cMESH_VERTICE_RIGHT].x = pVertices[cMESH_VERTICE_RIGHT].x + lDistance;
                                    break;

                                case enMorphSide.Left:
                                    lVertices[cMESH_VERTICE_LEFT].x = pVertices[cMESH_VERTICE_LEFT].x - lDistance;
                                    break;
                            }
                            // pTime and this phase's delay timer are cleared before switching
                            // phase, so the next turn waits and eases from the start. Any time
                            // past the duration is dropped.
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
                            // Eases from the contract distance back to 0, so the vertex returns to
                            // its cached position. The two phases are given equal distances in
                            // mApplyBehavior.
                            float lDistance = Mathf.SmoothStep(pMorph[lNum].pContract.pDistance, 0f, lFactor);
                            switch (pMorph[lNum].pSide)
                            {
                                case enMorphSide.Up:
                                    lVertices[cMESH_VERTICE_TOP].y = pVertices[cMESH_VERTICE_TOP].y + lDistance;
                                    break;

                                case enMorphSide.Right:
                                    lVertices[cMESH_VERTICE_RIGHT].x = pVertices[cMESH_VERTICE_RIGHT].x + lDistance;
                                    break;

                                case enMorphSide.Left:
                                    lVertices[cMESH_VERTICE_LEFT].x = pVertices[cMESH_VERTICE_LEFT].x - lDistance;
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

        // The array is written back every frame, the bounds are recalculated, and the three-point
        // collider is rebuilt to match.
        pMeshFilter.mesh.vertices = lVertices;
        pMeshFilter.mesh.RecalculateBounds();
        mSetCollider();

    }

    private void Update()
    {
        // This class never calls mMove, so the hazard keeps its spawn position while it morphs and
        // rotates.
        if (pEnabled && clGameData.pGame.pRunning)
        {
            mMorph();
            mRotate();

            //End and put again into the pool
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                // The object is only deactivated here. mDefaults restores the offset, vertices and
                // collider when it is reused.
                gameObject.SetActive(false);
            }
        }
    }
}
