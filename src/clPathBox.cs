/*
 * Holds spline computers assigned in the inspector, publishes itself as clGameRefs.pPathBox, and
 * returns one by raw array index.
 */
using Dreamteck.Splines;
using UnityEngine;

public class clPathBox : MonoBehaviour
{
    public SplineComputer[] pComputer;

    public SplineComputer mGetComputer(int aPathIdx)
    {
        return pComputer[aPathIdx];
    }

    private void Awake()
    {
        clGameRefs.pPathBox = this;
    }
}
