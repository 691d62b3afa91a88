/*
 * Defines an empty enemy base type, a table of nine enemy kinds, and two enemies that move their
 * child meshes along spline paths. In both enemies, mDefaults initialises an instance: it stores
 * the spawn arguments, places and rotates the root, picks move settings and path splines from the
 * behaviour, recolours the meshes and finally sets pEnabled. Update then runs a small state
 * machine. In Activate it waits until the camera comes within pSettings.pDistActive of the enemy.
 * In Move it advances the meshes each frame and deactivates the GameObject once the root drops
 * below the camera's lower bound. clEnemy_A swings its meshes back and forth in step, each on its
 * own spline, while clEnemy_B sends a staggered stream of meshes along one shared spline.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------------------

#region CLASS CLENEMY

public class clEnemy : clMonoBase {

}

#endregion

//-----------------------------------------------------------------------------------------------------

#region CLASS CLENEMYDEFS

public class clEnemyDefs
{ 
    #region CONST

    /// <summary>
    /// Equals the number of kind indices below (0 to 8) and the length of cTYPES_DEF.
    /// </summary>
    public const int cTYPE_COUNT = 9;

    /// <summary>
    /// Kind indices run from 0 with no gaps, so each one can index cTYPES_DEF directly.
    /// </summary>
    public const int cENEMY_A = 0;
    public const int cENEMY_B = 1;
    public const int cENEMY_C = 2;
    public const int cENEMY_D = 3;
    public const int cENEMY_E = 4;
    public const int cENEMY_F = 5;
    public const int cENEMY_G = 6;
    public const int cENEMY_H = 7;
    public const int cENEMY_I = 8;

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region VALORES ESTATICOS

    public static readonly string cASSET_PATH = "Game/Enemies/Enemy_";

    /// <summary>
    /// Entries are listed in index order, so cTYPES_DEF[cENEMY_X] is the entry whose id is
    /// cENEMY_X. Adding a kind needs a new constant, a matching entry at that position and a larger
    /// cTYPE_COUNT.
    /// </summary>
    public static clGameDefs.stElementDef[] cTYPES_DEF = new clGameDefs.stElementDef[] {
        new clGameDefs.stElementDef (cENEMY_A, "Enemy_A", "A"),
        new clGameDefs.stElementDef (cENEMY_B, "Enemy_B", "B"),
        new clGameDefs.stElementDef (cENEMY_C, "Enemy_C", "C"),
        new clGameDefs.stElementDef (cENEMY_D, "Enemy_D", "D"),
        new clGameDefs.stElementDef (cENEMY_E, "Enemy_E", "E"),
        new clGameDefs.stElementDef (cENEMY_F, "Enemy_F", "F"),
        new clGameDefs.stElementDef (cENEMY_G, "Enemy_G", "G"),
        new clGameDefs.stElementDef (cENEMY_H, "Enemy_H", "H"),
        new clGameDefs.stElementDef (cENEMY_I, "Enemy_I", "I")
    };
    #endregion
}

#endregion

//-----------------------------------------------------------------------------------------------------

#region CLASS CLENEMY_A

public class clEnemy_A : clEnemy
{
    #region CONTROL PROGRAMA

    /// <summary>
    /// Null is never chosen by mDefaults, and Update ignores it. mDefaults starts in either
    /// Activate or Move.
    /// </summary>
    enum enPrgCtrl { Null, Activate, Move }

    /// <summary>
    /// Current state read by Update. It only moves forward, from Activate to Move.
    /// </summary>
    private enPrgCtrl pPrgCtrl;
    /// <summary>
    /// Seconds into the current half-swing of the ping-pong. mMove carries any overshoot into the
    /// next half.
    /// </summary>
    private float pTime;
    /// <summary>
    /// Half of the camera aperture's top extent. mActivate adds it to the camera's Y to get the
    /// line the enemy is measured against.
    /// </summary>
    private float pCamHeightY;

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region ESTRUCTURAS

    [System.Serializable] public struct stMesh
    {
        /// <summary>
        /// Child that mMove places at the spline point, in the root's local x and y.
        /// </summary>
        public Transform pTransform;
        public MeshRenderer pRenderer;
        /// <summary>
        /// Used only to assign a spline and to evaluate positions. mMove sets pTransform itself
        /// rather than letting the follower drive it.
        /// </summary>
        public Dreamteck.Splines.SplineFollower pFollower;
    }

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region VALORES PUBLICOS

    public stMesh[] pMeshes;

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region METODOS EVENTO

    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors)
    {
        // These must be stored before the calls below, because mApplyBehavior switches on
        // pBehavior and mChangeMaterial reads pColors.
        pType = aType; pID = aID; pBehavior = aBehavior; pSettings = aSettings; pColors = aColors;

        pTransform.position = aPosition;
        // Quaternion.Euler takes degrees, so aAngle is a Z rotation in degrees on the root.
        pTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, aAngle));
        // Needs pMeshes to have at least two entries. Meshes after index 1 keep whatever spline
        // the inspector gave their follower.
        pMeshes[0].pFollower.computer = clGameRefs.pPathBox.mGetComputer(0);
        pMeshes[1].pFollower.computer = clGameRefs.pPathBox.mGetComputer(1);

        for (int i = 0; i < pMeshes.Length; i++)
        {
            pMeshes[i].pFollower.direction = Dreamteck.Splines.Spline.Direction.Forward;
            pMeshes[i].pFollower.SetPercent(0.0f);

            // Evaluating at 0.0 gives the start of each mesh's own spline. z is forced to 0 so the
            // mesh stays in the root's plane.
            Vector3 position = pMeshes[i].pFollower.EvaluatePosition(0.0);
            pMeshes[i].pTransform.localPosition = new Vector3(position.x, position.y, 0f);
            pMeshes[i].pTransform.localRotation = Quaternion.identity;
        }

        // The parameterless set-up calls run first, so the mSetMove call inside mApplyBehavior,
        // which comes after, decides the final move settings.
        mSetMove();
        mSetRotate();
        mApplyBehavior();
        mChangeMaterial();

        pTime = 0f;
        pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2f;
        // A pDistActive of zero or less skips the wait, and the enemy moves from its first running
        // frame.
        pPrgCtrl = pSettings.pDistActive > 0f ? enPrgCtrl.Activate : enPrgCtrl.Move;
        // Update does nothing until this is set, so it is set last.
        pEnabled = true;
    }

    void mApplyBehavior()
    {
        // Any behaviour other than A keeps the settings from the parameterless mSetMove call
        // above.
        switch (pBehavior)
        {
            case enBehavior.A: mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 1.5f, 0f); break;
        }
    }

    void mChangeMaterial()
	{
		for(int i=0; i<pMeshes.Length; i++)
		{
			// Renderer.sharedMaterials hands back a copy of the array, so the edited array must be
			// assigned back below. Each renderer needs at least two material slots: slot 1 takes
			// colour A and slot 0 colour B.
			Material[] materials = pMeshes[i].pRenderer.sharedMaterials;
			materials[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
			materials[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);

			pMeshes[i].pRenderer.sharedMaterials = materials;
		}
	}

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region METODOS GENERICOS

    void mMove()
    {
        // Only PingPong is handled here. Any other move type leaves the meshes where mDefaults put
        // them.
        switch (pMove.pType)
        {
            case enMoveType.PingPong: 
                switch (pMove.pDirection)
                {
                    case enDirection.Forward:

                        pTime += Time.deltaTime;
                        // Mathf.SmoothStep clamps its input to 0..1, so a frame that overshoots
                        // lands exactly on the path end.
                        float percentF = pTime / pMove.pDuration; 
                        float currentF = Mathf.SmoothStep(0f, 1f, percentF);

                        for (int j = 0; j < pMeshes.Length; j++)
                        {
                            // All meshes share one eased value, so each reaches the same fraction
                            // of its own spline at the same moment.
                            Vector3 positionF = pMeshes[j].pFollower.EvaluatePosition(currentF);
                            pMeshes[j].pTransform.localPosition = new Vector3(positionF.x, positionF.y, 0f);
                        }

                        // Subtracting the duration keeps the overshoot, so timing does not drift.
                        // With a 1.5 s duration and pTime at 1.52, the next half-swing starts at
                        // 0.02.
                        if (percentF >= 1f){ pTime -= pMove.pDuration; pMove.pDirection = enDirection.Backward; }

                        break;

                    case enDirection.Backward:

                        pTime += Time.deltaTime;
                        float percentB = pTime / pMove.pDuration; 
                        // Eased from 1 back to 0, mirroring the forward half.
                        float currentB = Mathf.SmoothStep(1f, 0f, percentB);

                        for (int j = 0; j < pMeshes.Length; j++)
                        {
                            Vector3 positionB = pMeshes[j].pFollower.EvaluatePosition(currentB);
                            pMeshes[j].pTransform.localPosition = new Vector3(positionB.x, positionB.y, 0f);
                        }

                        if (percentB >= 1f){ pTime -= pMove.pDuration; pMove.pDirection = enDirection.Forward; }
                        
                        break;
                }
                break;
        }
    }

    void mActivate()
    {
        // Worked example: camera Y 10, pCamHeightY 5, enemy Y 18 and pDistActive 2 give 18 - 15 =
        // 3, so it keeps waiting. With the camera at Y 11, the result is 2 and the state switches
        // to Move.
        if ((pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY)) <= pSettings.pDistActive){ pPrgCtrl = enPrgCtrl.Move;};
    }

    void mDisable()
    {
        // Tests the root's Y, not the meshes. With camera Y 20 and pBottom 8, the object is
        // deactivated once the root is below Y 12.
        if (pTransform.position.y < (clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)) gameObject.SetActive(false);
    }

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region METODOS EVENTOS

    void Update()
    {
        // Nothing runs before mDefaults sets pEnabled or while the game is not running.
        if (pEnabled && clGameData.pGame.pRunning)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Activate: mActivate(); break;
                // The off-camera check runs only in Move, so a waiting enemy is never deactivated.
                case enPrgCtrl.Move: mMove(); mDisable(); break;
            }
        }
    }

    #endregion
}

#endregion

//-----------------------------------------------------------------------------------------------------

#region CLASS CLENEMY_B

public class clEnemy_B : clEnemy
{
    #region CONTROL PROGRAMA

    enum enPrgCtrl { Null, Activate, Move }

    private enPrgCtrl pPrgCtrl;
    private float pCamHeightY;
    /// <summary>
    /// Seconds between one mesh starting and the next. It is assigned only in mApplyBehavior, so an
    /// unlisted behaviour keeps the value from an earlier mDefaults.
    /// </summary>
    private float pCreationGap;

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region ESTRUCTURAS

    [System.Serializable]
    public struct stMesh
    {
        public Transform pTransform;
        public MeshRenderer pRenderer;
        /// <summary>
        /// Runtime state hidden from the inspector and reset by mDefaults. It is false until the
        /// mesh's pDelay has passed.
        /// </summary>
        [HideInInspector] public bool pEnabled;
        /// <summary>
        /// Counts toward pDelay at first, then, once pEnabled is set, counts time spent on the
        /// path.
        /// </summary>
        [HideInInspector] public float pTime;
        [HideInInspector] public float pDelay;
    }

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region VALORES PUBLICOS

    public Dreamteck.Splines.SplineFollower pFollower;
    /// <summary>
    /// Every mesh follows the single pFollower spline, offset in time by its own pDelay.
    /// </summary>
    public stMesh[] pMeshes;

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region METODOS EVENTO

    public override void mDefaults(int aType, int aID, Vector3 aPosition, float aAngle, enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors)
    {
        pType = aType; pID = aID; pBehavior = aBehavior;  pSettings = aSettings;  pColors = aColors;

        pTransform.position = aPosition;
        pTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, aAngle));

        // mApplyBehavior must run before the loop below, because it assigns the spline that
        // EvaluatePosition reads and the pCreationGap used for delays.
        mSetMove();
        mSetRotate();
        mApplyBehavior();
        mChangeMaterial();

        Vector3 position = pFollower.EvaluatePosition(0.0);
        float currentDelay = 0f;

        for (int i = 0; i < pMeshes.Length; i++)
        {
            pMeshes[i].pEnabled = false;
            pMeshes[i].pTime = 0f;
            pMeshes[i].pDelay = currentDelay;
            pMeshes[i].pTransform.localPosition = new Vector3(position.x, position.y, 0f);

            // Delays grow by pCreationGap each mesh. A gap of 0.25 gives 0, 0.25, 0.5, 0.75 and so
            // on.
            currentDelay += pCreationGap;
        }

        pCamHeightY = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2f;
        pPrgCtrl = pSettings.pDistActive > 0f ? enPrgCtrl.Activate : enPrgCtrl.Move;
        pEnabled = true;
    }

    void mApplyBehavior()
    {
        switch (pBehavior)
        {
            // Behaviours differ in the path index, the duration, the gap and the delay passed to
            // stDelay. J is the only PingPong case, and P, Q and R are the only ones with a
            // nonzero second stDelay value. An unlisted behaviour leaves pFollower's spline and
            // pCreationGap unchanged.
            case enBehavior.A: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 4.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(2); pCreationGap = 0.25f; break;
            case enBehavior.B: mSetMove(enMoveType.Linear, enDirection.Backward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 4.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(2); pCreationGap = 0.25f; break;

            case enBehavior.C: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 4.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(3); pCreationGap = 0.25f; break;
            case enBehavior.D: mSetMove(enMoveType.Linear, enDirection.Backward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 4.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(3); pCreationGap = 0.25f; break;

            case enBehavior.E: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 3.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(4); pCreationGap = 0.20f; break;
            case enBehavior.F: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(10); pCreationGap = 0.30f; break;
            case enBehavior.G: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(11); pCreationGap = 0.30f; break;
            case enBehavior.H: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 4f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(12); pCreationGap = 0.20f; break;
            case enBehavior.I: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 5.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(13); pCreationGap = 0.25f; break;

            case enBehavior.J: mSetMove(enMoveType.PingPong, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 4f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(15); pCreationGap = 0.20f; break;

            case enBehavior.K: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(20); pCreationGap = 0.30f; break;
            case enBehavior.L: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(21); pCreationGap = 0.30f; break;
            case enBehavior.M: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(15); pCreationGap = 0.30f; break;

            case enBehavior.N: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(24); pCreationGap = 0.20f; break;
            case enBehavior.O: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 0f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(25); pCreationGap = 0.20f; break;

            case enBehavior.P: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 2.5f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(24); pCreationGap = 0.20f; break;
            case enBehavior.Q: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 2.5f), 2f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(25); pCreationGap = 0.20f; break;

            case enBehavior.R: mSetMove(enMoveType.Linear, enDirection.Forward, new stPositions(0f, 0f, 0f, 0f), new stDelay(0f, 3f), 3.5f, 0f); pFollower.computer = clGameRefs.pPathBox.mGetComputer(4); pCreationGap = 0.20f; break;
        }
    }

    void mChangeMaterial()
	{
        for (int i = 0; i < pMeshes.Length; i++)
        {
            // Same slot layout as clEnemy_A.mChangeMaterial: slot 1 takes colour A and slot 0
            // colour B.
            Material[] materials = pMeshes[i].pRenderer.sharedMaterials;
			materials[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
			materials[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);

			pMeshes[i].pRenderer.sharedMaterials = materials;
		}
	}

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region METODOS GENERICOS

    void mMove()
    {
        // While a delay duration is set, the whole move waits and every mesh stays at the spline
        // start.
        if (pMove.pDelay.pDuration > 0f)
        {
            pMove.pDelay.pTime += Time.deltaTime;

            if (pMove.pDelay.pTime > pMove.pDelay.pDuration)
            {
                // The overshoot past the delay goes into every mesh's clock. If the delay is 2.5
                // and the timer reads 2.52, each mesh starts at 0.02.
                for (int i = 0; i < pMeshes.Length; i++){ pMeshes[i].pTime = pMove.pDelay.pTime - pMove.pDelay.pDuration; }

                pMove.pDelay.pTime = 0f;
                // Zeroing the duration makes the test above fail from now on, so the wait happens
                // once.
                pMove.pDelay.pDuration = 0f;
            }
            else return;
        }

        switch (pMove.pType)
        {
            case enMoveType.Linear:

                switch (pMove.pDirection)
                {
                    case enDirection.Forward:

                        for (int i = 0; i < pMeshes.Length; i++)
                        {
                             pMeshes[i].pTime += Time.deltaTime;

                            if (!pMeshes[i].pEnabled && pMeshes[i].pTime >= pMeshes[i].pDelay) 
                            {
                                // Keeps the time past the delay, so a mesh that enables mid-frame
                                // starts slightly along the path rather than at 0.
                                pMeshes[i].pTime = pMeshes[i].pTime - pMeshes[i].pDelay;
                                pMeshes[i].pEnabled = true;
                            }

                            if (pMeshes[i].pEnabled)
                            {
                                float percent = pMeshes[i].pTime / pMove.pDuration;
                                // Mathf.Lerp clamps percent to 0..1. With a 4.5 s duration, a mesh
                                // with a 0.5 s delay reaches the end 5.0 s after the move starts.
                                float current = Mathf.Lerp(0f, 1f, percent);

                                Vector3 position = pFollower.EvaluatePosition(current);
                                pMeshes[i].pTransform.localPosition = new Vector3(position.x, position.y, 0f);
                                
                                // A finished mesh stays enabled and is moved to local x 100 every
                                // frame after, so it never restarts.
                                if (percent >= 1f) pMeshes[i].pTransform.localPosition = new Vector3(100f, 0f, 0f);
                            }
                        }
                        
                        break;

                    case enDirection.Backward:

                        for (int i = 0; i < pMeshes.Length; i++)
                        {
                             pMeshes[i].pTime += Time.deltaTime;

                            if (!pMeshes[i].pEnabled && pMeshes[i].pTime >= pMeshes[i].pDelay) 
                            {
                                pMeshes[i].pTime = pMeshes[i].pTime - pMeshes[i].pDelay;
                                pMeshes[i].pEnabled = true;
                            }

                            if (pMeshes[i].pEnabled)
                            {
                                float percent = pMeshes[i].pTime / pMove.pDuration;
                                // Same timing as Forward, but it runs from the spline's end to its
                                // start.
                                float current = Mathf.Lerp(1f, 0f, percent);

                                Vector3 position = pFollower.EvaluatePosition(current);
                                pMeshes[i].pTransform.localPosition = new Vector3(position.x, position.y, 0f);

                                if (percent >= 1f) pMeshes[i].pTransform.localPosition = new Vector3(100f, 0f, 0f);
                            }
                        }

                        break;
                }
                break;

            case enMoveType.PingPong:

                // The direction setting is not read here. Every piece starts outward from the
                // spline start.
                for (int i = 0; i < pMeshes.Length; i++)
                {
                    pMeshes[i].pTime += Time.deltaTime;

                    if (!pMeshes[i].pEnabled && pMeshes[i].pTime >= pMeshes[i].pDelay)
                    {
                        pMeshes[i].pTime = pMeshes[i].pTime - pMeshes[i].pDelay;
                        pMeshes[i].pEnabled = true;
                    }

                    if (pMeshes[i].pEnabled)
                    {
                        // Each piece runs out along the path in one duration and back in the next,
                        // eased at both ends as in clEnemy_A, and is never parked.
                        float percent = Mathf.Repeat(pMeshes[i].pTime / pMove.pDuration, 2f);
                        // Worked example: duration 4 and pTime 5 give percent 1.25, folded to
                        // 0.75, and SmoothStep gives 0.84375 along the path.
                        float current = Mathf.SmoothStep(0f, 1f, percent <= 1f ? percent : 2f - percent);

                        Vector3 position = pFollower.EvaluatePosition(current);
                        pMeshes[i].pTransform.localPosition = new Vector3(position.x, position.y, 0f);
                    }
                }

                break;
        }
    }

    void mActivate()
    {
        // Same activation test as clEnemy_A, measured from the root's Y.
        if ((pTransform.position.y - (clGameRefs.pMainCamera.pTransform.position.y + pCamHeightY)) <= pSettings.pDistActive) {pPrgCtrl = enPrgCtrl.Move;};
    }

    void mDisable()
    {
        // Uses the root's Y, so pieces still on the path vanish with it.
        if (pTransform.position.y < (clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom))
            gameObject.SetActive(false);
    }

    #endregion

    //-------------------------------------------------------------------------------------------------

    #region METODOS EVENTOS

    void Update()
    {
        if (pEnabled && clGameData.pGame.pRunning)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Activate: mActivate(); break;
                // mMove runs before mDisable, so the final frame still places the meshes before
                // the object is deactivated.
                case enPrgCtrl.Move: mMove(); mDisable(); break;
            }
        }
    }

    #endregion
}

#endregion
