/*
 * Scale-feedback button driven by a 2D collider. The owner calls mInput each frame; it reads the
 * mouse or the first touch, chosen in Start by device type, hit-tests this object's Collider2D
 * through the menu camera and feeds the Null/Down/Up state machine in mSetInputControl. Down
 * scales the object to 1.1, while Up and Null restore 1. mOnEventDown, mOnEventUp and mOnEvent
 * fire only on entering Down or Up, never on a reset to Null.
 */
using UnityEngine;




public class clButton : MonoBehaviour
{


	public enum enControlType
	{
		Null,
		Mouse,
		Touch
	}

	public enum enControlState
	{
		Null,
		Down,
		Up
	}

	public struct stControl
	{
		public enControlType pType;
		public enControlState pState;
	}



	protected bool pEnabled;

	Transform pTransform;

	readonly Vector3 cBUTTON_NORMAL_STATE_SCALE = new Vector3(1f, 1f, 1f);
	readonly Vector3 cBUTTON_PRESS_STATE_SCALE = new Vector3(1.1f, 1.1f, 1f);


	stControl pControl;
	Camera pCamera;



	public System.Action mOnEventDown;
	public System.Action mOnEventUp;
	public System.Action<enControlState> mOnEvent;

	/// <summary>
	/// Converts the screen point to a world point. Returns true only when the single collider
	/// OverlapPoint returns there is this object's, so if it picks an overlapping collider instead,
	/// the result is false.
	/// </summary>
	bool mPointInArea(Vector3 aPoint)
	{
		Vector3 lSelfPosition = pCamera.ScreenToWorldPoint(aPoint);
		Vector2 lSelfPosition2d = new Vector2 (lSelfPosition.x, lSelfPosition.y);
		return (
			GetComponent<Collider2D> () == Physics2D.OverlapPoint (lSelfPosition2d));
	}

	void mApplySprites()
	{


		switch (pControl.pState) {

		case enControlState.Null:
			this.pTransform.localScale = cBUTTON_NORMAL_STATE_SCALE;
			break;

		case enControlState.Down:
			this.pTransform.localScale = cBUTTON_PRESS_STATE_SCALE;

			break;

		case enControlState.Up:
			this.pTransform.localScale = cBUTTON_NORMAL_STATE_SCALE;

			break;
		}

	}

	/// <summary>
	/// Down fires only when not already Down, and Up only straight after Down, so a release without
	/// a matching press raises nothing. Null resets the state silently.
	/// </summary>
	void mSetInputControl(enControlState aState)
	{
		switch (aState) {

		case enControlState.Down:
			if (pControl.pState != enControlState.Down) {
				pControl.pState = enControlState.Down;
				mApplySprites ();
				if (mOnEventDown != null) {
					mOnEventDown ();
				}
				if (mOnEvent != null) {
					mOnEvent (pControl.pState);
				}
			}
			break;

		case enControlState.Up:
			if (pControl.pState == enControlState.Down) {
				pControl.pState = enControlState.Up;
				mApplySprites ();
				if (mOnEventUp != null) {
					mOnEventUp ();
				}
				if (mOnEvent != null) {
					mOnEvent (pControl.pState);
				}
			}

			break;

		case enControlState.Null:
			pControl.pState = enControlState.Null;
			mApplySprites();

			break;
		}
	}


	public void mEnabled(bool aEnabled)
	{
		pEnabled = aEnabled;
	}

	public void mInput()
	{
		// pEnabled stays false until Start, and input is also ignored while
		// clGameData.pGame.pRunning is false.
		if (!pEnabled || !clGameData.pGame.pRunning)
			return;



		switch (pControl.pType) {

		case enControlType.Mouse:

			if (Input.GetMouseButtonDown (0)) {
				if (mPointInArea (Input.mousePosition)) {
					mSetInputControl (enControlState.Down);
				} else {
					mSetInputControl (enControlState.Null);
				}
			}

			// A release inside after a press completes the click; a release anywhere else cancels
			// to Null.
			if (Input.GetMouseButtonUp (0)) {
				if (mPointInArea (Input.mousePosition)) {
					if (pControl.pState == enControlState.Down) {
						mSetInputControl (enControlState.Up);
					} else {
						mSetInputControl (enControlState.Null);
					}
				} else {
					mSetInputControl (enControlState.Null);
				}
			}

			break;

		case enControlType.Touch:

			if (Input.touchCount > 0) {
				Touch lTouch = Input.GetTouch (0);

				if (
					lTouch.phase == TouchPhase.Began)
				if (pControl.pState != enControlState.Down) {
					if (mPointInArea (lTouch.position)) {
						mSetInputControl (enControlState.Down);
					}
				}

				// Dragging off the button cancels the press, so a later Ended inside finds no Down
				// and resets to Null.
				if (
					lTouch.phase == TouchPhase.Moved)
				if (pControl.pState != enControlState.Null) {
					if (mPointInArea (lTouch.position) == false) {
						mSetInputControl (enControlState.Null);
					}
				}

				if (
					lTouch.phase == TouchPhase.Ended) {
					if (mPointInArea (lTouch.position)) {
						if (pControl.pState == enControlState.Down) {
							mSetInputControl (enControlState.Up);
						} else {
							mSetInputControl (enControlState.Null);
						}
					} else {
						mSetInputControl (enControlState.Null);
					}

				}
			}

			break;
		}
	}


	void Awake()
	{
		pTransform = this.transform;
		// The menu camera reference in clGameRefs must be set before this Awake runs.
		pCamera = clGameRefs.pMenuCamera.pScript.pCamera;
	}

	//Use this for initialization
	void Start()
	{
		pControl.pType = SystemInfo.deviceType == DeviceType.Desktop?enControlType.Mouse:enControlType.Touch;
		pControl.pState = enControlState.Null;

		pEnabled = true;





	}

	  



}
