/*
 * Base item class holding a 720°/s spin rate and an empty hit hook.
 */
using UnityEngine;

public class clItem : clMonoBase
{
    protected const float cMESH_SPIN_SPEED = 720.0f;
    protected Vector3 pPosition;

    public virtual void mHit()
    {

    }
}
