using UnityEngine;

/// <summary>
/// Holds a scene object together with its transform and its script of type T, so callers reach all
/// three through one global reference.
/// </summary>
public class clGenericHolder<T> where T : Component
{
	public GameObject pObject;
	public Transform pTransform;
	public T pScript;

	public void mAssign(ref GameObject aObject)
	{
		pObject = aObject;
		pTransform = aObject.transform;
		pScript = aObject.GetComponent<T>();
	}
}
