/*
 * Creates popups from prefabs, keeps each one in pPopups under a rising id, and closes them by id.
 * Each request goes through mCreatePopup, which may first destroy every open popup, then
 * instantiates the prefab, fills its texts and records the new id in pLastID. For an OK popup,
 * that id is stored as a string in the button's data. When the button posts NTF_POPUP_BTN_OK,
 * clNotificationCenter calls the observer method of that name, registered in Awake; it parses the
 * id, dismisses the popup and posts the popup's own notification, if it has one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows popups: one prefab per popup type, instantiated under this object. A popup's texts are
/// the TextMesh children named "Title", "Message" and "ButtonText"; its button is a
/// clMenuTouchComponent posting NTF_POPUP_BTN_OK, which closes it and posts its notification.
/// </summary>
public class clPopupManager : MonoBehaviour
{
	public const int cPOPUP_STATS = 13;
	const string cNTF_BUTTON = "NTF_POPUP_BTN_OK";

	public GameObject[] pPopupPrefabs;

	struct stPopup
	{
		public int pID;
		public GameObject pObject;
		public string pNotification;
	}

	List<stPopup> pPopups = new List<stPopup>();
	/// <summary>
	/// Incremented before use, so the first popup gets id 1 and ids are not reused.
	/// </summary>
	int pLastID;

	void Awake()
	{
		clNotificationCenter.AddObserver(this, cNTF_BUTTON);
	}

	public int RequestPopupOK(int aType, string aTitle, string aMessage, string aButtonText, string aButtonNotification, bool aClearStack)
	{
		GameObject wObject = mCreatePopup(aType, aTitle, aMessage, aButtonNotification, aClearStack);
		mSetText(wObject, "ButtonText", aButtonText);
		// The button tells which popup it closes.
		Hashtable wData = new Hashtable();
		// mCreatePopup has just incremented pLastID, so this is the new popup's id.
		wData[clMenuTouchComponent.HASHTABLE_STR] = pLastID.ToString();
		wObject.GetComponentInChildren<clMenuTouchComponent>().pData = wData;
		return pLastID;
	}

	public int RequestPopupNoButtons(int aType, string aTitle, string aMessage, string aNotification, bool aClearStack, float aPositionY)
	{
		GameObject wObject = mCreatePopup(aType, aTitle, aMessage, aNotification, aClearStack);
		Vector3 wPosition = wObject.transform.localPosition;
		wObject.transform.localPosition = new Vector3(wPosition.x, aPositionY, wPosition.z);
		return pLastID;
	}

	public void RequestDismissPopUp(int aID)
	{
		// An id that is not found, such as one already cleared, is ignored.
		for (int i = 0; i < pPopups.Count; i++) {
			if (pPopups[i].pID == aID) {
				Destroy(pPopups[i].pObject);
				pPopups.RemoveAt(i);
				return;
			}
		}
	}

	public void NTF_POPUP_BTN_OK(clNotification aNotification)
	{
		int wID = int.Parse((string)aNotification.pData[clMenuTouchComponent.HASHTABLE_STR]);
		for (int i = 0; i < pPopups.Count; i++) {
			if (pPopups[i].pID == wID) {
				// Read before dismissing, because RequestDismissPopUp removes the entry that holds
				// it.
				string wNotification = pPopups[i].pNotification;
				RequestDismissPopUp(wID);
				if (!string.IsNullOrEmpty(wNotification)) {
					clNotificationCenter.PostNotification(this, wNotification);
				}
				return;
			}
		}
	}

	GameObject mCreatePopup(int aType, string aTitle, string aMessage, string aNotification, bool aClearStack)
	{
		// Cleared popups are destroyed without posting their notifications.
		if (aClearStack) {
			foreach (stPopup wPopup in pPopups) {
				Destroy(wPopup.pObject);
			}
			pPopups.Clear();
		}

		GameObject wPrefab = pPopupPrefabs[aType];
		GameObject wObject = Instantiate(wPrefab);
		wObject.transform.parent = transform;
		// Reapplied after parenting so the popup keeps the prefab's offset relative to this
		// manager.
		wObject.transform.localPosition = wPrefab.transform.localPosition;

		if (aType == cPOPUP_STATS) {
			// The stats popup is requested without texts; it shows the profile's scores.
			int wPrevious, wCurrent, wBest;
			bool wNewBest;
			clGameRefs.pProfileManager.mGetScore(out wPrevious, out wCurrent, out wBest, out wNewBest);
			int wLanguage = clGameData.pLocalization.pLanguageIdx;
			aMessage = clLocStrings.cLST_SUB_GAME_OVER_DESC_SCORE[wLanguage] + " " + clAuxFunctions.mFormatValue(wCurrent) + "\n"
				+ clLocStrings.cLST_SUB_GAME_OVER_DESC_BEST[wLanguage] + " " + clAuxFunctions.mFormatValue(wBest);
		}
		mSetText(wObject, "Title", aTitle);
		mSetText(wObject, "Message", aMessage);

		// With ids 1 and 2 issued so far, this popup gets 3.
		pLastID++;
		stPopup wNew;
		wNew.pID = pLastID;
		wNew.pObject = wObject;
		wNew.pNotification = aNotification;
		pPopups.Add(wNew);
		return wObject;
	}

	void mSetText(GameObject aPopup, string aName, string aText)
	{
		foreach (TextMesh wText in aPopup.GetComponentsInChildren<TextMesh>()) {
			// Every child with a matching name is set; if none matches, the text is dropped.
			if (wText.name == aName) {
				wText.text = aText;
			}
		}
	}
}
