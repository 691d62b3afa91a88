/*
 * Animates a hazard made of a circle and two pointer meshes, where the small pointer turns half as
 * far as the big one in both modes. mDefaults sets the root angle, zeroes both pointers, and lets
 * mApplyBehavior choose steady spinning or eased 90-degree steps with a pause. It then recolours
 * all three renderers. Update moves the root with mMove, turns the pointers in mRotateEX, and
 * disables the object once it drops below the camera view.
 */
using System;
using UnityEngine;

public class clHazard_M : clHazard
{
    [Serializable]
    public struct stPointer
    {
        public Transform pTransform;
        public MeshRenderer pRenderer;
        /// <summary>
        /// This is the accumulated turn in degrees. It is written every frame in Linear mode and
        /// only when a step's pause ends in Step mode.
        /// </summary>
        [HideInInspector] public float pAngle;
    }
    [Serializable]
    public struct stPointers
    {
        public stPointer pBig;
        public stPointer pSmall;
    }
    public MeshRenderer pCircle;
    public stPointers pPointers;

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

        // Both pointer angles are zeroed so that mRotateEX starts from zero rather than from any
        // earlier accumulated angle.
        pPointers.pBig.pTransform.localRotation = Quaternion.identity;
        pPointers.pBig.pAngle = 0.0f;
        pPointers.pSmall.pTransform.localRotation = Quaternion.identity;
        pPointers.pSmall.pAngle = 0.0f;

        mSetMove();
        mSetRotate();
        mSetMorph();

        mApplyBehavior();
        mChangeMaterials();

        pEnabled = true;
    }
    private void mChangeMaterials()
    {
        // Renderer.sharedMaterials returns a copy, so the array has to be edited and assigned back.
        // All three renderers share this two-slot layout.
        Material[] materials = pCircle.sharedMaterials;

        // Slot 1 gets colour A and slot 0 gets colour B from the palette entry selected by
        // pColors.
        materials[1] = clGameRefs.pColorPalette.mGetMaterialColorA((int)pColors);
        materials[0] = clGameRefs.pColorPalette.mGetMaterialColorB((int)pColors);

        pCircle.sharedMaterials = materials;
        pPointers.pBig.pRenderer.sharedMaterials = materials;
        pPointers.pSmall.pRenderer.sharedMaterials = materials;
    }
    private void mApplyBehavior()
    {
        switch (pBehavior)
        {
            // A and B spin steadily in opposite directions. C and D step 90 degrees at a time, and
            // their nonzero delay value sets the pause between steps.
            case enBehavior.A: mSetRotation(enMoveType.Linear, enDirection.CW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 180.0f); break;
            case enBehavior.B: mSetRotation(enMoveType.Linear, enDirection.CCW, new stAngle(0.0f, 0.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.0f), 0.0f, 0.0f, 180.0f); break;
            case enBehavior.C: mSetRotation(enMoveType.Step, enDirection.CW, new stAngle(0.0f, 90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.25f), 0.0f, 0.25f, 0.0f); break;
            case enBehavior.D: mSetRotation(enMoveType.Step, enDirection.CCW, new stAngle(0.0f, 90.0f), new stRadius(0.0f, 0.0f), new stDelay(0.0f, 0.25f), 0.0f, 0.25f, 0.0f); break;
        }
    }
    private void mRotateEX()
    {
        float anglePointerBig;
        float anglePointerSmall;

        switch (pRotation.pMoveType)
        {
            case enMoveType.Linear:
                // The big pointer gains the full frame turn and the small one half, so a 3-degree
                // frame turn gives 3 and 1.5 degrees.
                float anglePointer = pRotation.pSpeed * Time.deltaTime;
                pPointers.pBig.pAngle += anglePointer;
                pPointers.pSmall.pAngle += anglePointer / 2.0f;

                switch (pRotation.pDirection)
                {
                    case enDirection.CW: 
                        pPointers.pBig.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -pPointers.pBig.pAngle));
                        pPointers.pSmall.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -pPointers.pSmall.pAngle));
                        break;
                    case enDirection.CCW:
                        pPointers.pBig.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pPointers.pBig.pAngle));
                        pPointers.pSmall.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pPointers.pSmall.pAngle));
                        break;
                }

                break;

            case enMoveType.Step:
                pRotation.pTime += Time.deltaTime; 
                // Each step eases from the committed pointer angles by up to pAngle.pEnd, so with
                // an end of 90 the big pointer moves 90 degrees and the small one 45. Each frame
                // shows base plus eased offset until the step is committed.
                float t = pRotation.pTime / pRotation.pDuration;
                float anglePointerStep = Mathf.SmoothStep(0.0f, pRotation.pAngle.pEnd, t);
                anglePointerBig = pPointers.pBig.pAngle + anglePointerStep;
                anglePointerSmall = pPointers.pSmall.pAngle + anglePointerStep / 2.0f;

                switch (pRotation.pDirection)
                {
                    case enDirection.CW:
                        pPointers.pBig.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -anglePointerBig));
                        pPointers.pSmall.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -anglePointerSmall));
                        break;
                    case enDirection.CCW:
                        pPointers.pBig.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, anglePointerBig));
                        pPointers.pSmall.pTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, anglePointerSmall));
                        break;
                }

                // Once t reaches 1, SmoothStep stays at pEnd, holding the pointers still while the
                // delay time accumulates.
                if (t >= 1.0f)
                {
                    if (pRotation.pDelay.pDuration > 0.0f) 
                    {
                        pRotation.pDelay.pTime += Time.deltaTime;
                        if (pRotation.pDelay.pTime >= pRotation.pDelay.pDuration)
                        {
                            // After the pause, the time past the delay carries into the next
                            // step before the delay time goes back to zero.
                            pRotation.pTime = pRotation.pDelay.pTime - pRotation.pDelay.pDuration;
                            pRotation.pDelay.pTime = 0.0f;
                            // Committing the eased totals makes them the base for the next step,
                            // so steps add up: 90, 180, 270 for the big pointer.
                            pPointers.pBig.pAngle = anglePointerBig;
                            pPointers.pSmall.pAngle = anglePointerSmall;
                        }
                    }
                }
                break;
        }
    }


    private void Update()
    {
        if (pEnabled && clGameData.pGame.pRunning)
        {
            mMove();
            mRotateEX();

            // Below the camera's y minus pAperture.pBottom, the object deactivates itself.
            if (pTransform.position.y < clGameRefs.pMainCamera.pTransform.position.y - clGameRefs.pMainCamera.pScript.pAperture.pBottom)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
