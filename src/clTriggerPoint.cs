/*
 * mTriggerEnter switches off only the assigned collider; the GameObject stays active but stops
 * registering contacts through that collider.
 */
using UnityEngine;

//--------------------------------------------------------

public class clTriggerPoint : MonoBehaviour
{
    public Collider2D pCollider;

    public clTriggerPoint()
    {
    }

    public void mTriggerEnter()
    {
        pCollider.enabled = false;
    }

    
}
