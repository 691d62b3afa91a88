/*
 * Deactivates its own GameObject as soon as Unity calls Awake.
 */
using UnityEngine;


public class clDEBUG_DisableOnAwake : MonoBehaviour {
	#region FIELDS
	#endregion
	#region CORE
	#endregion
	#region MAIN
	void Awake()
	{
		gameObject.SetActive( false );
	}
	#endregion
}
