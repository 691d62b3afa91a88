using UnityEngine;

/// <summary>
/// The player's control: a press is a finger held anywhere on the screen of a handheld device, or
/// the left mouse button held on any other device. Polled by clPlayer each frame; reads nothing
/// until enabled.
/// </summary>
public class clControlBox
{
	public enum enControlButton { Left }

	public bool pEnabled;

	public void mEnabled(bool aEnabled)
	{
		pEnabled = aEnabled;
	}

	public bool mIsControlPress(enControlButton aButton)
	{
		if(!pEnabled) {
			return false;
		}
		if(SystemInfo.deviceType == DeviceType.Handheld) {
			return Input.touchCount > 0;
		}
		return Input.GetMouseButton(0);
	}
}
