using UnityEngine;

/// <summary>
/// Progress bar: its own transform is the fill, scaled in x from empty (0) to full (1).
/// </summary>
public class clMenuGauge : MonoBehaviour
{
	float pFullScaleX;

	void Awake()
	{
		pFullScaleX = transform.localScale.x;
	}

	public void SetValue(float aValue)
	{
		Vector3 wScale = transform.localScale;
		transform.localScale = new Vector3(pFullScaleX * aValue, wScale.y, wScale.z);
	}
}
