/*
 * Spawns level assets from the pattern manager's element stream as the camera climbs.
 * mGenerateScene calls mProcess, then loops while the pattern manager's pEnabled is false. Each
 * pass takes the current element, offsets its y by pOffset, and creates the asset if that height
 * is within reach of the camera. It then advances with mNextEntry, and the first element out of
 * reach ends the pass until a later frame. Start runs one pass at once, and Update repeats it on
 * unpaused, running frames after mModeBuilding switches to Building. Start reads its references
 * from clGameRefs, which other objects fill in their Awake.
 */
using UnityEngine;
using System;

public class clSceneManager : MonoBehaviour
{
    private enum enPrgCtrl { Null, Idle, Building }
    
    private enPrgCtrl pPrgCtrl;
    private bool pEnabled;
    
    private float pDeltaTime;
    private Transform pCamera;

    private clPatternManager pPatternManager;
    private clAssetManager pAssetManager;

    private void mCreateAsset(int aType, int aID, Vector3 aPosition, clMonoBase.enColors aColors)
    {
        // Creation and default setup are separate calls; this overload, used for platforms, passes
        // only position and colors.
        pAssetManager.mCreateAsset(aType, aID);
        pAssetManager.mSetAssetDefaults(aType, aID, aPosition, aColors);
    }

    private void mCreateAsset(int aType, int aID, Vector3 aPosition, float aAngle, clMonoBase.enBehavior aBehavior, clMonoBase.stSettings aSettings, clMonoBase.enColors aColors)
    {
        pAssetManager.mCreateAsset(aType, aID);
        pAssetManager.mSetAssetDefaults(aType, aID, aPosition, aAngle, aBehavior, aSettings, aColors);
    }

    private void mSceneReady()
    {

    }

    public void mGenerateScene()
    {
        pPatternManager.mProcess();

        // Each pass ends when pEnabled turns true or the current element lies out of reach;
        // otherwise mNextEntry advances and the next element is checked.
        while (true)
        {
            if (!pPatternManager.pEnabled)
            {
                Vector3 vPosition = new Vector3(pPatternManager.pElement.pPosition.pX, pPatternManager.pElement.pPosition.pY, pPatternManager.pElement.pPosition.pZ);
                vPosition.y += pPatternManager.pOffset.y;

                // Reach is camera y plus the full view height, half a view above the top edge;
                // with view height 11.36 and camera y 20, elements up to y 31.36 spawn.
                if (pCamera.position.y + clGameRefs.pMainCamera.pScript.pAperture.pTop >= vPosition.y)
                {
                    int vAssetType = pPatternManager.pElement.pType;
                    int vAssetID = pPatternManager.pElement.pID;

                    float vAngle = pPatternManager.pElement.pAngle;

                    clMonoBase.enBehavior vBehavior = (clMonoBase.enBehavior)pPatternManager.pElement.pBehavior;
                    clMonoBase.stSettings vSettings = new clMonoBase.stSettings();
                    vSettings.pDistActive = pPatternManager.pElement.pSettings.pDistActive;
                    vSettings.pTargetPosY = pPatternManager.pElement.pSettings.pTargetPosY;

                    clMonoBase.enColors vColors = (clMonoBase.enColors)pPatternManager.pElement.pColors;

                    switch (vAssetType)
                    {
                        // Platform
                        case clGameDefs.cGAME_ELEMENT_PLATFORM:
                            // A platform triggers a new color theme before it is created, and its
                            // position and top anchor are stored on the pattern manager as pMarker
                            // and pAnchor.
                            clGameRefs.pColorPalette.mGenerateTheme();
                            mCreateAsset(vAssetType, vAssetID, vPosition, vColors);

                            pPatternManager.pMarker = vPosition;
                            pPatternManager.pAnchor = clPlatform.mGetTopAnchorPoint(vAssetID);
                            break;
                        // Hazard
                        case clGameDefs.cGAME_ELEMENT_HAZARD: mCreateAsset(vAssetType, vAssetID, vPosition, vAngle, vBehavior, vSettings, vColors); break;
                        // Enemy
                        case clGameDefs.cGAME_ELEMENT_ENEMY: mCreateAsset(vAssetType, vAssetID, vPosition, vAngle, vBehavior, vSettings, vColors); break;
                        // Item
                        case clGameDefs.cGAME_ELEMENT_ITEM: mCreateAsset(vAssetType, vAssetID, vPosition, vAngle, vBehavior, vSettings, vColors); break;
                        // Prop
                        case clGameDefs.cGAME_ELEMENT_PROP: mCreateAsset(vAssetType, vAssetID, vPosition, vAngle, vBehavior, vSettings, vColors); break;
                        // Unknown types are only logged, and mNextEntry still runs below, so they
                        // are skipped rather than retried.
                        default: Debug.Log("Unknown Type: " + vAssetType); break;
                    }

                    pPatternManager.mNextEntry();
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }
    
    public void mModeBuilding()
    {
        pPrgCtrl = enPrgCtrl.Building;
    }
    
    public void mEnabled(bool aEnable)
    {
        pEnabled = aEnable;
    }
    
    private void Start()
    {
        pCamera = clGameRefs.pMainCamera.pTransform;
        pPatternManager = clGameRefs.pPatternManager;
        pAssetManager = clGameRefs.pAssetManager;

        mSceneReady();
        mGenerateScene();
        // Set after the first pass, so continuous building waits for mModeBuilding.
        pPrgCtrl = enPrgCtrl.Idle;
        pEnabled = true;
    }
    
    private void Update()
    {
        // Building runs only when the scene manager is enabled, the game is not paused and a game
        // is running.
        if (pEnabled && !clGameData.pPaused && clGameData.pGame.pRunning)
        {
            pDeltaTime = Time.deltaTime;
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Building:
                    mGenerateScene();
                    break;
                case enPrgCtrl.Idle:
                    break;
            }
        }
    }
}
