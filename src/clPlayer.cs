/*
 * Moves the player sprite along the path spline through a SplineFollower controlled by one button,
 * and ends the run when the player falls too far below the camera or touches a hazard or enemy.
 * Each enabled frame, Update may re-snap the follower to the current position. It then applies
 * input, enforces camera-relative limits and publishes the position to clGameData.pPlayer for
 * clPathManager to read. Awake binds the follower to clGameRefs.pPathManager's spline, which needs
 * that manager's Awake to have run. Start sizes the limits from the main camera's aperture and
 * view size. Trigger contacts route points and coins to the game manager.
 */
using Dreamteck.Splines;
using UnityEngine;

public class clPlayer : MonoBehaviour
{
    private const bool cINVINCIBLE = false;

    private Transform pTransform;
    private clControlBox pControlBox;
    private float pSpeed;
    private struct stLimits
    {
        public float pTop;
        public float pBottom;
    }
    private bool pEnabled;
    private stLimits pLimits;

    public SplineFollower pFollower;
    public SpriteRenderer pRenderer;

    private bool pPosUpdate;

    public float mGetPitch(Quaternion aRotation)
    {
        // Rotates the forward axis and measures its elevation above the horizontal XZ plane, so
        // the result lies in -90 to 90 degrees; a forward axis pointing straight up gives 90.
        Vector3 vAngles = aRotation * Vector3.forward;
        float vPitch = Mathf.Atan2(vAngles.y, new Vector2(vAngles.x, vAngles.z).magnitude);

        return (vPitch * Mathf.Rad2Deg);
    }
    
    public float mGetYaw(Quaternion aRotation)
    {
        Vector3 vAngles = aRotation * Vector3.forward;
        // Heading around the Y axis from the forward axis: 0 along +Z and 90 along +X.
        float vYaw = Mathf.Atan2(vAngles.x, vAngles.z);

        return (vYaw * Mathf.Rad2Deg);
    }
    
    public float mGetRoll(Quaternion aRotation)
    {
        // Measures the elevation of the rotated left axis; the identity rotation leaves it at
        // (-1,0,0), giving 0, and a path tilting sideways raises or lowers it.
        Vector3 vAngles = aRotation * Vector3.left;
        float vRoll = Mathf.Atan2(vAngles.y, new Vector2(vAngles.x, vAngles.z).magnitude);

        return (vRoll * Mathf.Rad2Deg);
    }
    
    private void mFireParticle(string aParticle)
    {
        // An empty name spawns nothing; otherwise the prefab is loaded from the particle resource
        // folder and placed at the player under the playfield's particle folder.
        if (aParticle.Length > 0)
        {
            string vPar = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
            GameObject vGameObj = Instantiate(Resources.Load(vPar)) as GameObject;
            if (vGameObj != null)
            {
                vGameObj.name = aParticle;
                vGameObj.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
                vGameObj.transform.position = pTransform.position;
            }
        }
    }
	
    private void mControls()
    {
        // While Left is held the follower moves forward at 5 units per second, about 0.083 per
        // frame at 60 fps. On release it slides back at 2 units per second, but only while it is
        // past the spline start. Each branch overwrites pSpeed.
        if (pControlBox.pEnabled)
        {
            if (pControlBox.mIsControlPress(clControlBox.enControlButton.Left))
            {
                pSpeed = 5f;
                pFollower.direction = Spline.Direction.Forward;
                pFollower.Move(pSpeed * Time.deltaTime);
            }
            else
            {
                pSpeed = 2f;
                if (pFollower.followResult.percent > 0) {
                    pFollower.direction = Dreamteck.Splines.Spline.Direction.Backward;
                    pFollower.Move(pSpeed * Time.deltaTime);
                }
            }
        }

        // After moving, the actual position is projected back onto the spline and evaluated there
        // to get the path's orientation, and the negated roll is applied around Z so the sprite
        // tilts with the path.
        SplineResult vResult = pFollower.Project(pTransform.position, 0d, 1d);
        double vPercent = vResult.percent;
        SplineResult vBackResult = pFollower.Evaluate(vPercent);
        float vRoll = mGetRoll(vBackResult.rotation);

        pTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -vRoll));
    }

    private void mCheckLimits()
    {
        // Caps the player at camera y plus pTop by snapping the follower to the projection of the
        // capped point. With a view height of 11.36, pTop is about 5.41, so the player cannot
        // climb more than that above the camera centre.
        if (pTransform.position.y >= clGameRefs.pMainCamera.pTransform.position.y + pLimits.pTop)
        {
            Vector3 vUpPosition = new Vector3(pTransform.position.x, clGameRefs.pMainCamera.pTransform.position.y + pLimits.pTop, pTransform.position.z);
            SplineResult vUpResult = pFollower.Project(vUpPosition, 0d, 1d);
            double vUpPercent = vUpResult.percent;
            pFollower.SetPercent(vUpPercent);
        }

        // With a view height of 11.36, pBottom is about 5.16, so dropping that far below the
        // rising camera's centre ends the run.
        if (pTransform.position.y <= clGameRefs.pMainCamera.pTransform.position.y - pLimits.pBottom)
        {
            mGameOver();
        }
    }

    private void mGameOver()
    {
        // The particle spawns at the current position before the object is deactivated, and
        // deactivation also stops further Update calls for the player.
        mFireParticle(clGameDefs.cPARTICLE_PLAYER_EXPLODE);

        gameObject.SetActive(false);
        pEnabled = false;

        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_PLAYER_EXPLODE);
        clGameRefs.pGameManager.mEventPlayerGameOver();
    }
	
    /// <summary>
    /// aEnabled only sets pEnabled; the follower and control box are switched on whatever value is
    /// passed.
    /// </summary>
    public void mEnabled(bool aEnabled)
    {
        pEnabled = aEnabled;
        pFollower.enabled = true;

        pControlBox.mEnabled(true);
    }

    public void mUpdatePosition()
    {
        // Deferred to the next enabled Update, which projects the current position onto the spline
        // and snaps the follower there.
        pPosUpdate = true;
    }

    public SplineResult mGetSplineResult(float aPosY)
    {
        // Projects a point at x 0 and z 0 at the given height; clPointsManager places collectibles
        // on the path with this.
        Vector3 vPosition = new Vector3(0, aPosY, 0);
        return pFollower.Project(vPosition, 0d, 1d);
    }

    private void Awake()
    {
        pTransform = transform;
        pFollower.computer = clGameRefs.pPathManager.mGetComputer();
    }
    private void Start()
    {
        pControlBox = new clControlBox();
        // Dividing by 2.1 and 2.2 puts both limits slightly inside half the view height. The
        // limits read values that clMainCamera.Start fills, so they stay zero if that has not run
        // yet.
        pLimits.pTop = clGameRefs.pMainCamera.pScript.pAperture.pTop / 2.1f;
        pLimits.pBottom = clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.2f;
        pSpeed = 4f;

        // The sprite is picked from the store atlas by the shop index stored in the profile.
        pRenderer.sprite = clStoreAtlasContainer.instance.spritesArray[clGameRefs.pProfileManager.mGetShopIndex()];

        pFollower.SetPercent(0);
    }

    private void Update()
    {
        if (pEnabled)
        {
            if (pPosUpdate)
            {
                pPosUpdate = false;
                double vPercent = pFollower.Project(pTransform.position, 0d, 1d).percent;
                pFollower.SetPercent(vPercent);
            }

            mControls();
            mCheckLimits();

            clGameData.pPlayer.pPosition = pTransform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D aOther)
    {
        // Points and items call their own trigger handler when present and then notify the game
        // manager. Hazards and enemies end the run, and any other tag is ignored.
        switch (aOther.tag)
        {
            case clGameDefs.cTAG_POINT:
                clTriggerPoint vTP = aOther.GetComponent<clTriggerPoint>();
                if (vTP != null)
                {
                    vTP.mTriggerEnter();
                }
                clGameRefs.pGameManager.mEventPlayerPoints();
                break;
            case clGameDefs.cTAG_HAZARD: mGameOver(); break;
            case clGameDefs.cTAG_ENEMY: mGameOver(); break;
            case clGameDefs.cTAG_ITEM:
                clTriggerHit vTH = aOther.GetComponent<clTriggerHit>();
                if (vTH != null)
                {
                    vTH.mTriggerEnter();
                }
                clGameRefs.pGameManager.mEventPlayerCoins();
                break;
        }
    }
}
