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
        // Only projectiles and particles are cleared; other folders keep their children.
        foreach (Transform vChild in pFolder.pProjectiles)
        {
            Destroy(vChild.gameObject);
        }
        foreach (Transform vChild in pFolder.pParticles)
        {
            Destroy(vChild.gameObject);
        }
    }

    /// <summary>
    /// Codes 0 to 6 match the asset types used by scene generation, 100 and 101 are runtime spawns;
    /// any other code gives null.
    /// </summary>
    public Transform mGetParentFolder(int aType)
    {
        switch (aType)
        {
            case 0: return pFolder.pPlayers;
            case 1: return pFolder.pPlatforms;
            case 2: return pFolder.pItems;
            case 3: return pFolder.pBarriers;
            case 4: return pFolder.pHazards;
            case 5: return pFolder.pEnemies;
            case 6: return pFolder.pProps;
            case 100: return pFolder.pProjectiles;
            case 101: return pFolder.pParticles;
        }

        return null;
    }

    private void Awake()
    {
        pTransform = transform;
    }
}
