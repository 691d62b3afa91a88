using System.Collections;
using UnityEngine;

/// <summary>
/// Menu button: when a touch (or, on a desktop, a left click) that began on its Collider2D as seen by
/// the menu camera (and no other collider lies nearer the camera there) ends without becoming a swipe,
/// and its input is enabled, it posts pNotification, with pData when set.
/// </summary>
public class clMenuTouchComponent : MonoBehaviour
{
	/// <summary>Keys of the optional payload (values are strings).</summary>
	public const string HASHTABLE_STR = "HASHTABLE_STR";
	public const string HASHTABLE_STR2 = "HASHTABLE_STR2";

	public string pNotification;
	public Hashtable pData;

	bool pInputEnabled = true;
	Collider2D pCollider;
	bool pPressed;
	float pPressX;

	public void SetInputEnabled(bool aEnabled)
	{
		pInputEnabled = aEnabled;
	}

	void Awake()
	{
		pCollider = GetComponent<Collider2D>();
	}

	void Update()
	{
		if (!pInputEnabled) return;

		Vector3 wScreenPoint;
		bool wReleased;
		if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Ended)) {
			wScreenPoint = Input.GetTouch(0).position;
			wReleased = Input.GetTouch(0).phase == TouchPhase.Ended;
		} else if (SystemInfo.deviceType == DeviceType.Desktop && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))) {
			wScreenPoint = Input.mousePosition;
			wReleased = Input.GetMouseButtonUp(0);
		} else {
			return;
		}

		if (wReleased) {
			// A finger that moved sideways past the swipe threshold was a swipe, not a press.
			if (pPressed && Mathf.Abs(wScreenPoint.x - pPressX) <= clSwipeControl.cDRAG_THRESHOLD) {
				if (pData == null) {
					clNotificationCenter.PostNotification(this, pNotification);
				} else {
					clNotificationCenter.PostNotification(this, pNotification, pData);
				}
			}
			pPressed = false;
			return;
		}

		Vector3 wWorldPoint = clGameRefs.pMenuCamera.pScript.pCamera.ScreenToWorldPoint(wScreenPoint);
		// Only the topmost collider at the point counts, so a popup's button shields the menu below.
		pPressed = Physics2D.OverlapPoint(new Vector2(wWorldPoint.x, wWorldPoint.y)) == pCollider;
		pPressX = wScreenPoint.x;
	}
}
