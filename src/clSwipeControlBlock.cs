using UnityEngine;

/// <summary>
/// One page of a clSwipeControl; index is its place in the control, given on append.
/// </summary>
public class clSwipeControlBlock : MonoBehaviour
{
	public int index;
}
