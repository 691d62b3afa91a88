using UnityEngine;

/// <summary>
/// Emphasis pulse: ScaleIn grows the object to pScale times its normal size, ScaleOut shrinks it
/// back, SetScaledOut snaps to normal.
/// </summary>
public class clMenuScaler : MonoBehaviour
{
	public float pScale = 1.2f;
	public float pDuration = 0.15f;

	Vector3 pNormalScale;
	float pFrom;
	float pTo;
	float pCurrent = 1f;
	float pTime;
	bool pScaling;

	void Awake()
	{
		pNormalScale = transform.localScale;
	}

	public void ScaleIn(bool aInstantaneous)
	{
		mScale(pScale, aInstantaneous);
	}

	public void ScaleOut(bool aInstantaneous)
	{
		mScale(1f, aInstantaneous);
	}

	public void SetScaledOut()
	{
		mScale(1f, true);
	}

	void mScale(float aTo, bool aInstantaneous)
	{
		pFrom = pCurrent;
		pTo = aTo;
		pTime = 0f;
		pScaling = !aInstantaneous;
		if (aInstantaneous) mApply(aTo);
	}

	void mApply(float aFactor)
	{
		pCurrent = aFactor;
		transform.localScale = pNormalScale * aFactor;
	}

	void Update()
	{
		if (!pScaling) return;
		pTime += Time.deltaTime;
		float wT = pTime / pDuration;
		mApply(Mathf.SmoothStep(pFrom, pTo, wT));
		if (wT >= 1f) {
			pScaling = false;
		}
	}
}
