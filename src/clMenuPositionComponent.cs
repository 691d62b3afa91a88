using UnityEngine;

/// <summary>
/// Moves its transform between a showing position (where the prefab puts it) and a hidden one
/// (showing + pHiddenOffset). Starts hidden; Spring* eases over pDuration after a delay, Snap*
/// jumps at once.
/// </summary>
public class clMenuPositionComponent : MonoBehaviour
{
	public Vector3 pHiddenOffset = new Vector3(0f, -20f, 0f);
	public float pDuration = 0.3f;

	Vector3 pShowingPosition;
	Vector3 pHiddenPosition;
	Vector3 pFrom;
	Vector3 pTo;
	float pDelay;
	float pTime;
	bool pMoving;

	void Awake()
	{
		pShowingPosition = transform.localPosition;
		pHiddenPosition = pShowingPosition + pHiddenOffset;
		transform.localPosition = pHiddenPosition;
	}

	public void SpringToShowingPosition(float aDelay)
	{
		mSpring(pShowingPosition, aDelay);
	}

	public void SpringToHiddenPosition(float aDelay)
	{
		mSpring(pHiddenPosition, aDelay);
	}

	public void SnapToShowingPosition()
	{
		pMoving = false;
		transform.localPosition = pShowingPosition;
	}

	public void SnapToHiddenPosition()
	{
		pMoving = false;
		transform.localPosition = pHiddenPosition;
	}

	/// <summary>
	/// False from a Spring call (its delay included) until the position is reached.
	/// </summary>
	public bool IsIdle()
	{
		return !pMoving;
	}

	void mSpring(Vector3 aTarget, float aDelay)
	{
		pFrom = transform.localPosition;
		pTo = aTarget;
		pDelay = aDelay;
		pTime = 0f;
		pMoving = true;
	}

	void Update()
	{
		if (!pMoving) return;
		if (pDelay > 0f) {
			pDelay -= Time.deltaTime;
			return;
		}
		pTime += Time.deltaTime;
		float wT = pTime / pDuration;
		transform.localPosition = pFrom + (pTo - pFrom) * Mathf.SmoothStep(0f, 1f, wT);
		if (wT >= 1f) {
			pMoving = false;
		}
	}
}
