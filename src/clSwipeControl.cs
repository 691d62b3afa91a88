using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal paged carousel. Blocks are children laid out at index * pSpacing; the control slides
/// its own transform so the active block sits at the control's start position. A finger dragged
/// sideways more than pDragThreshold pixels moves to the neighbouring block.
/// </summary>
public class clSwipeControl : MonoBehaviour
{
	public List<clSwipeControlBlock> blocks = new List<clSwipeControlBlock>();
	public float pSpacing = 4f;
	public const float cDRAG_THRESHOLD = 60f;
	public float pDragThreshold = cDRAG_THRESHOLD;
	public float pTravelTime = 0.25f;

	Vector3 pStartPosition;
	int pActiveIndex;
	float pFromX;
	float pTime;
	bool pTraveling;
	bool pDragging;
	Vector2 pDragStart;

	void Awake()
	{
		pStartPosition = transform.localPosition;
	}

	public void AppendCustomBlock(GameObject aBlock)
	{
		clSwipeControlBlock wBlock = aBlock.GetComponent<clSwipeControlBlock>();
		aBlock.transform.parent = transform;
		aBlock.transform.localPosition = new Vector3(blocks.Count * pSpacing, 0f, 0f);
		wBlock.index = blocks.Count;
		blocks.Add(wBlock);
	}

	public void SnapToBlockIndex(int aIndex)
	{
		pActiveIndex = aIndex;
		pTraveling = false;
		mSetOffsetX(mGetTargetX());
	}

	public void TravelToBlockIndex(int aIndex)
	{
		pActiveIndex = aIndex;
		pFromX = transform.localPosition.x;
		pTime = 0f;
		pTraveling = true;
	}

	public int GetActiveIndex()
	{
		return pActiveIndex;
	}

	float mGetTargetX()
	{
		return pStartPosition.x - pActiveIndex * pSpacing;
	}

	void mSetOffsetX(float aX)
	{
		transform.localPosition = new Vector3(aX, transform.localPosition.y, transform.localPosition.z);
	}

	void mInput()
	{
		if (Input.touchCount == 0) {
			pDragging = false;
			return;
		}
		Touch wTouch = Input.GetTouch(0);
		if (wTouch.phase == TouchPhase.Began) {
			pDragging = true;
			pDragStart = wTouch.position;
		} else if (pDragging && wTouch.phase == TouchPhase.Moved) {
			float wDeltaX = wTouch.position.x - pDragStart.x;
			if (Mathf.Abs(wDeltaX) > pDragThreshold) {
				// One page per drag: finger to the left shows the next block.
				pDragging = false;
				int wIndex = pActiveIndex + (wDeltaX < 0f ? 1 : -1);
				if (wIndex >= 0 && wIndex < blocks.Count) {
					TravelToBlockIndex(wIndex);
				}
			}
		}
	}

	void Update()
	{
		mInput();
		if (pTraveling) {
			pTime += Time.deltaTime;
			float wT = pTime / pTravelTime;
			mSetOffsetX(Mathf.SmoothStep(pFromX, mGetTargetX(), wT));
			if (wT >= 1f) {
				pTraveling = false;
			}
		}
	}
}
