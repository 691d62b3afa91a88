/*
 * Deactivates its own GameObject when mTriggerEnter is called, which removes it from play until it
 * is reactivated.
 */
using UnityEngine;

//--------------------------------------------------------

public class clTriggerHit : MonoBehaviour
{
    public clTriggerHit()
    {
    }

    public void mTriggerEnter()
    {
        this.gameObject.SetActive(false);
    }

    
}
