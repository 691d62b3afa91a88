using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one sub-menu at a time, instantiated under this object from pSubMenuPrefabs[index]
/// (0 main, 1 missions, 2 game over, 3 tutorial, 5 shop). The new sub-menu gets its observers and
/// springs in on the frame after it was created, once its Start has run; the old one springs out,
/// drops its observers and is destroyed when its pivots are still.
/// </summary>
public class clMenuManager : MonoBehaviour
{
	static clMenuManager pInstance;

	public GameObject[] pSubMenuPrefabs;
	public clFadeShadow SubMenuShadowPrefab;
	public clPopupManager pPopupManager;

	public int activeSubMenuIndex = -1;

	clSubMenu pActiveSubMenu;
	int pShowFrame = -1;
	List<clSubMenu> pLeavingSubMenus = new List<clSubMenu>();

	void Awake()
	{
		pInstance = this;
	}

	public static clMenuManager GetInstance()
	{
		return pInstance;
	}

	public void Initialize()
	{
		RequestMenuIndex(Scene.MainMenu);
	}

	public void RequestMenuIndex(int aIndex)
	{
		RequestClearMenu();

		GameObject wPrefab = pSubMenuPrefabs[aIndex];
		GameObject wObject = Instantiate(wPrefab);
		wObject.transform.parent = transform;
		wObject.transform.localPosition = wPrefab.transform.localPosition;
		pActiveSubMenu = wObject.GetComponent<clSubMenu>();
		activeSubMenuIndex = aIndex;
		pShowFrame = Time.frameCount;
	}

	public void RequestClearMenu()
	{
		if (pActiveSubMenu != null) {
			pActiveSubMenu.SpringOutComponents();
			pActiveSubMenu.UnRegisterObservers();
			pLeavingSubMenus.Add(pActiveSubMenu);
		}
		pActiveSubMenu = null;
		pShowFrame = -1;
		activeSubMenuIndex = -1;
	}

	/// <summary>
	/// True when no sub-menu is waiting to spring in and no pivot under the manager is moving.
	/// </summary>
	public bool IsMenuIdle()
	{
		return pShowFrame < 0 && mIsIdle(gameObject);
	}

	bool mIsIdle(GameObject aObject)
	{
		foreach (clMenuPositionComponent wPivot in aObject.GetComponentsInChildren<clMenuPositionComponent>()) {
			if (!wPivot.IsIdle()) return false;
		}
		return true;
	}

	void Update()
	{
		if (pShowFrame >= 0 && Time.frameCount > pShowFrame) {
			pShowFrame = -1;
			pActiveSubMenu.RegisterObservers();
			pActiveSubMenu.SpringInComponents();
		}

		for (int i = pLeavingSubMenus.Count - 1; i >= 0; i--) {
			if (mIsIdle(pLeavingSubMenus[i].gameObject)) {
				Destroy(pLeavingSubMenus[i].gameObject);
				pLeavingSubMenus.RemoveAt(i);
			}
		}
	}
}
