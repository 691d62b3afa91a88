/*
 * Base for sub-menu screens: the four virtual hooks are empty here and subclasses fill them with
 * spring animations and notification registrations. AttachShadow and RemoveShadow manage one fade
 * shadow instance, pushed 10 units along z.
 */
using UnityEngine;

public class clSubMenu : MonoBehaviour
{
	public string pMenuName;
	public clFadeShadow pShadowInstance;

	public void AttachShadow()
	{
		GameObject pFadeShadowIstance = Instantiate(clMenuManager.GetInstance().SubMenuShadowPrefab.gameObject);
		pFadeShadowIstance.transform.position += new Vector3(0,0,10);
		pShadowInstance = pFadeShadowIstance.GetComponent<clFadeShadow>();
	}

	public void RemoveShadow()
	{
		if(pShadowInstance != null)
		{
			pShadowInstance.RequestfadeOut();
		}
	}

	public virtual void SpringInComponents()
	{
	}

	public virtual void SpringOutComponents()
	{
	}

	public virtual void RegisterObservers()
	{
	}

	public virtual void UnRegisterObservers()
	{
	}
}
