/// <summary>
/// iOS counterpart of clAndroidTools. There is no native iOS plugin in this build, so like
/// clAuxFunctions.mGetiOSVersion the query answers 0, which the caller treats as unknown.
/// </summary>
public class clIOSTools
{
	public static float mGetDisplayScaleFactor()
	{
		return 0.0f;
	}
}
