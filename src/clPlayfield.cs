/*
 * Groups spawned scene objects under per-category parent transforms set in the inspector.
 * mGetParentFolder maps a clGameDefs element type to its folder, mReset clears transient
 * projectiles and particles, and mEnabled shows or hides the whole playfield.
 */
using UnityEngine;

public class clPlayfield : MonoBehaviour
{
    [System.Serializable]
    public class clTransform
    {
        public Transform pPlayers;
        public Transform pPlatforms;
        public Transform pItems;
        public Transform pBarriers;
        public Transform pHazards;
        public Transform pEnemies;
        public Transform pProps;

        public Transform pProjectiles;
        public Transform pParticles;
    }

    private Transform pTransform;
    public clTransform pFolder;

    public void mEnabled(bool aEnabled)
    {
        pTransform.gameObject.SetActive(aEnabled);
    }

    public void mReset()
    {
        // Unity defers Destroy until the end of the frame, so the children being enumerated stay
        // in place while the loop runs.
        foreach (Transform vChild in pFolder.pProjectiles)
        {
            Destroy(vChild.gameObject);
        }
        foreach (Transform vChild in pFolder.pParticles)
        {
            Destroy(vChild.gameObject);
        }
    }

    public Transform mGetParentFolder(int aType)
    {
        switch (aType)
        {
            case clGameDefs.cGAME_ELEMENT_PLAYER: return pFolder.pPlayers;
            case clGameDefs.cGAME_ELEMENT_PLATFORM: return pFolder.pPlatforms;
            case clGameDefs.cGAME_ELEMENT_ITEM: return pFolder.pItems;
            case clGameDefs.cGAME_ELEMENT_BARRIER: return pFolder.pBarriers;
            case clGameDefs.cGAME_ELEMENT_HAZARD: return pFolder.pHazards;
            case clGameDefs.cGAME_ELEMENT_ENEMY: return pFolder.pEnemies;
            case clGameDefs.cGAME_ELEMENT_PROP: return pFolder.pProps;
            case clGameDefs.cGAME_ELEMENT_PROJECTILE: return pFolder.pProjectiles;
            case clGameDefs.cGAME_ELEMENT_PARTICLE: return pFolder.pParticles;
        }

        // An unmatched type returns null, and a caller that uses it as a parent leaves the object
        // at the scene root.
        return null;
    }

    private void Awake()
    {
        pTransform = transform;
    }
}
