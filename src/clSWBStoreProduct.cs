using System.Collections;
using UnityEngine;

/// <summary>
/// Shop card for one ball: shows its sprite and an owned/locked and selected look, and its
/// clMenuTouchComponent posts the product id and block index (as strings) when tapped.
/// </summary>
public class clSWBStoreProduct : clSwipeControlBlock
{
	[System.Serializable]
	public struct stBlockItem
	{
		public int productID;
		public bool purchased;
	}

	public stBlockItem blockItem;
	public clSwipeControl parentSwipeControl;

	public SpriteRenderer pBall;
	public GameObject pLockedPivot;
	public GameObject pSelectedPivot;

	bool pSelected;

	public void SetParameters(int aSwipeIndex, int aProductID, bool aIsLastProduct)
	{
		index = aSwipeIndex;
		blockItem.productID = aProductID;
		blockItem.purchased = clGameRefs.pProfileManager.mGetShopPurchaseState(aProductID);
		pSelected = (clGameRefs.pProfileManager.mGetShopIndex() == aProductID);
		pBall.sprite = clStoreAtlasContainer.instance.spritesArray[aProductID];

		Hashtable wData = new Hashtable();
		wData[clMenuTouchComponent.HASHTABLE_STR] = aProductID.ToString();
		wData[clMenuTouchComponent.HASHTABLE_STR2] = aSwipeIndex.ToString();
		GetComponent<clMenuTouchComponent>().pData = wData;

		mApplyLook();
	}

	/// <summary>
	/// The last two flags (animated unlock, effects) have no visible part here.
	/// </summary>
	public void SetPurchased(bool aPurchased, bool aAnimated, bool aEffects)
	{
		blockItem.purchased = aPurchased;
		mApplyLook();
	}

	public void SetSelected(bool aSelected)
	{
		pSelected = aSelected;
		mApplyLook();
	}

	/// <summary>
	/// Feedback for a touch that leads to a share: the click sound.
	/// </summary>
	public void SimulateShareTouch()
	{
		clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
	}

	void mApplyLook()
	{
		pLockedPivot.SetActive(!blockItem.purchased);
		pSelectedPivot.SetActive(pSelected);
	}
}
