/*
 * Drives an enemy made of several child meshes, each of which can slide back and forth on its own
 * local x axis. mDefaults resets every mesh. mApplyBehavior then gives chosen meshes a tilt and a
 * ping-pong motion, and mChangeMaterial paints all of them from the shared palette. Update runs a
 * two-stage state: it waits in Activate until the camera is close enough, then each frame it moves
 * all meshes through mMove and hides the object once it falls below the camera's lower bound.
 * Motion state lives per mesh in stMesh.pMove, so meshes can be on different legs at the same
 * time.
 */
using UnityEngine;

//==============================================================================================================
// CLASS Enemy
//==============================================================================================================
public class clEnemy_G : clEnemy
{
    /// <summary>
    /// Update acts only on Activate and Move; mDefaults picks the first stage, and mActivate only
    /// ever moves it forward to Move.
    /// </summary>
    private enum enPrgCtrl
    {
        Null,
        Activate,
        Move
    }
    public stMesh[] pMeshes;
    // Camera
    private float pCamHeightY;
    // Programme Control
    private enPrgCtrl pPrgCtrl;
    private float pTime;

    /// <summary>
    /// Sets every field that Update reads, including each mesh's transform and motion, the timer
    /// and the stage, so calling it again restarts the enemy from its spawn data.
    /// </summary>
    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, stSettings aSettings, enColors aColors)
    {
        pType = aType;
        pID = aID;
        pBehavior = aBehavior;
        pSettings = aSettings;
        pColors = aColors;

        // Transform Transform
        pTransform.position = aPosition;
        // The spawn angle turns the whole enemy about z only, so each mesh's sliding on local x
        // follows that tilt.
        pTransform.rotation = Quaternion.Euler(new Vector3(0, 0, aAngle));
        // Mesh Transform
        for (int a = 0; a < pMeshes.Length; a++)
        {
            // Meshes go back to the origin and identity before mApplyBehavior runs, so the
            // behavior's own rotations are not overwritten and nothing is left over from an
            // earlier setup.
            pMeshes[a].pTransform.localPosition = Vector3.zero;
            pMeshes[a].pTransform.localRotation = Quaternion.identity;
            // The one-argument overload gives the mesh type Null, which mMove has no case for, so
            // a mesh the behavior does not name stays still.
            mSetMoveEX(a);
        }

        // Behavior
        mApplyBehavior();
        // Color
        mChangeMaterial();
        // Time
        pTime = 0;
        // Camera
        pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2;
        //  Programme Control
        pPrgCtrl = (pSettings.pDistActive > 0) ? enPrgCtrl.Activate : enPrgCtrl.Move;
        //  Enabled
        pEnabled = true;
    }

    /// <summary>
    /// Writes a full motion setup into one mesh and zeroes its leg timer, so the mesh starts a
    /// fresh leg at the start of the chosen direction.
    /// </summary>
    protected void mSetMoveEX(int aMeshIdx, enMoveType aMoveType, enDirection aDirection, stPositions aPositions, stDelay aDelay, float aDuration, float aSpeed)
    {
        pMeshes[aMeshIdx].pMove.pType = aMoveType;
        pMeshes[aMeshIdx].pMove.pDirection = aDirection;
        pMeshes[aMeshIdx].pMove.pPositions = aPositions;
        pMeshes[aMeshIdx].pMove.pDelay = aDelay;
        pMeshes[aMeshIdx].pMove.pDuration = aDuration;
        pMeshes[aMeshIdx].pMove.pSpeed = aSpeed;
        pMeshes[aMeshIdx].pMove.pTime = 0;
    }
    protected void mSetMoveEX(int aMeshIdx)
    {
        mSetMoveEX(aMeshIdx,
                    enMoveType.Null,
                    enDirection.Forward,
                    new stPositions(0f, 0f, 0f, 0f),
                    new stDelay(0f, 0f),
                    0f,
                    0f);
    }

    /// <summary>
    /// Only behavior A is handled; any other value leaves every mesh with the Null motion set in
    /// mDefaults.
    /// </summary>
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            // The two meshes get tilts 180 degrees apart and start in opposite directions with the
            // same 0.6 s leg, so they move in step as mirror images.
            case enBehavior.A:
                // O
                pMeshes[0].pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, -45));
                mSetMoveEX(0,
                            enMoveType.PingPong,
                            enDirection.Left,
                            new stPositions(-2, 0, 0, 0),
                            new stDelay(0, 0),
                            0.6f,
                            0);
                // X
                pMeshes[1].pTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 135));
                mSetMoveEX(1,
                            enMoveType.PingPong,
                            enDirection.Right,
                            new stPositions(0, 2, 0, 0),
                            new stDelay(0, 0),
                            0.6f,
                            0);
                break;

        }
    }

    /// <summary>
    /// Sets material slots 0 and 1 of each mesh's renderer to palette colors A and B for pColors,
    /// so each renderer needs at least two slots. The edited array is assigned back because
    /// changing the returned array alone does not change the renderer.
    /// </summary>
    private void mChangeMaterial()
    {
        for (int a = 0; a < pMeshes.Length; a++)
        {
            // Mesh
            Material[] _Materials = pMeshes[a].pRenderer.sharedMaterials;
            // Mesh Color A
            _Materials[0] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
            // Mesh Color B
            _Materials[1] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);
            // Mesh
            pMeshes[a].pRenderer.sharedMaterials = _Materials;
        }
    }

    /// <summary>
    /// Advances one mesh by one frame of its ping-pong motion; a leg takes pDuration seconds from
    /// one end to the other. Mathf.SmoothStep clamps its input, so once the timer passes the
    /// duration the mesh rests at the end. Passing by ref makes the writes land in the array
    /// element itself rather than in a copy of the struct.
    /// </summary>
    private void mMove(ref stMesh aMesh)
    {
        switch (aMesh.pMove.pType)
        {
            case enMoveType.PingPong:
                switch (aMesh.pMove.pDirection)
                {
                    case enDirection.Right:
                        aMesh.pMove.pTime += Time.deltaTime;
                        float _Alpha = aMesh.pMove.pTime / aMesh.pMove.pDuration;
                        float _X = Mathf.SmoothStep(aMesh.pMove.pPositions.pLeft, aMesh.pMove.pPositions.pRight, _Alpha);
                        aMesh.pTransform.localPosition = new Vector3(_X, aMesh.pTransform.localPosition.y, aMesh.pTransform.localPosition.z);
                        // Example: duration 0.6, timer 0.58 and a 0.04 s frame give 0.62 and alpha
                        // about 1.03; with no pause the timer becomes 0.02 and the mesh turns
                        // Left, keeping the extra time.
                        if (_Alpha >= 1)
                        {
                            if (aMesh.pMove.pDelay.pDuration > 0)
                            {
                                // While paused, the leg timer keeps growing; the clamped
                                // SmoothStep still holds the end position.
                                aMesh.pMove.pDelay.pTime += Time.deltaTime;
                                if (aMesh.pMove.pDelay.pTime >= aMesh.pMove.pDelay.pDuration)
                                {
                                    aMesh.pMove.pDelay.pTime -= aMesh.pMove.pDelay.pDuration;
                                    // The next leg starts at the seconds past the pause; e.g. a
                                    // 0.5 s pause reached at 0.52 s starts it at 0.02 s.
                                    aMesh.pMove.pTime = aMesh.pMove.pDelay.pTime;
                                    aMesh.pMove.pDirection = enDirection.Left;
                                }
                            }
                            else
                            {
                                aMesh.pMove.pTime -= aMesh.pMove.pDuration;
                                aMesh.pMove.pDirection = enDirection.Left;
                            }
                        }
                        break;
                    // Mirror of the Right leg: eases from pRight back to pLeft and then turns
                    // Right.
                    case enDirection.Left:
                        aMesh.pMove.pTime += Time.deltaTime;
                        _Alpha = aMesh.pMove.pTime / aMesh.pMove.pDuration;
                        _X = Mathf.SmoothStep(aMesh.pMove.pPositions.pRight, aMesh.pMove.pPositions.pLeft, _Alpha);
                        aMesh.pTransform.localPosition = new Vector3(_X, aMesh.pTransform.localPosition.y, aMesh.pTransform.localPosition.z);
                        if (_Alpha >= 1)
                        {
                            if (aMesh.pMove.pDelay.pDuration > 0)
                            {
                                aMesh.pMove.pDelay.pTime += Time.deltaTime;
                                if (aMesh.pMove.pDelay.pTime >= aMesh.pMove.pDelay.pDuration)
                                {
                                    aMesh.pMove.pDelay.pTime -= aMesh.pMove.pDelay.pDuration;
                                    aMesh.pMove.pTime = aMesh.pMove.pDelay.pTime;
                                    aMesh.pMove.pDirection = enDirection.Right;
                                }
                            }
                            else
                            {
                                aMesh.pMove.pTime -= aMesh.pMove.pDuration;
                                aMesh.pMove.pDirection = enDirection.Right;
                            }
                        }
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Steps every mesh in array order; each one keeps its own timer and direction.
    /// </summary>
    private void mMove()
    {
        for (int a = 0; a < pMeshes.Length; a++)
        {
            mMove(ref pMeshes[a]);
        }
    }

    /// <summary>
    /// Example: camera y 10 and a cached half-height of 6 give a reference of 16; with pDistActive
    /// 3 the enemy switches to Move once its y is 19 or lower.
    /// </summary>
    private void mActivate()
    {
        // Activation Distance
        if (pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY) <= pSettings.pDistActive)
        {
            pPrgCtrl = enPrgCtrl.Move;
        }
    }
    /// <summary>
    /// Example: camera y 10 and pAperture.pBottom 8 hide the enemy once its y drops below 2. This
    /// check runs only in the Move stage, so an enemy still waiting in Activate is not hidden here.
    /// </summary>
    private void mDisable()
    {
        // Disable
        if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Time is added to the timers only inside these calls, so all motion freezes while the enemy
    /// is disabled or the game is not running.
    /// </summary>
    private void Update()
    {

        if (pEnabled == true && clGameData.pGame.pRunning == true)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Activate:
                    mActivate();
                    break;
                case enPrgCtrl.Move:
                    mMove();
                    mDisable();
                    break;
            }
        }
    }

    //----------------------------------------------------------------------------------------------------------
    // STRUCT stMesh
    //----------------------------------------------------------------------------------------------------------
    [System.Serializable]
    public struct stMesh
    {
        /// <summary>
        /// The struct is serializable so the mesh list can be filled in the inspector; pTransform
        /// and pRenderer are set there, while pMove is runtime state hidden from it.
        /// </summary>
        public Transform pTransform;
        public MeshRenderer pRenderer;
        [HideInInspector]
        public stMove pMove;
    }
}
