/*
 * Stateless static helpers shared across the game: save paths and platform checks, vector and
 * heading angle math, raycasting, number and text formatting, a countdown to midnight, a
 * connectivity check and array shuffling. The class has no fields, so every method depends only on
 * its arguments and Unity's static APIs, and the methods can be called in any order.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using System.IO;
using System.Security;
using UnityEngine.iOS;
using System.Net;
 
 
 
public class clAuxFunctions {



	/// <summary>
	/// In the Windows editor, dataPath ends in the Assets folder, so trimming at the last "/" gives
	/// the project folder plus "/". Windows players and unlisted platforms keep dataPath with no
	/// trailing slash.
	/// </summary>
	public static string mGetApplicationSavePath()
	{
		//defining save path
		string lPath = Application.dataPath;

		//platform dependent    
		switch (Application.platform)
		{
		case (RuntimePlatform.WindowsEditor):
			lPath = lPath.Substring(0, lPath.LastIndexOf("/")) + "/";
			break;
		case (RuntimePlatform.WindowsPlayer):
			break;
		case (RuntimePlatform.IPhonePlayer):
			lPath = Application.persistentDataPath + "/";
			break;
		case (RuntimePlatform.Android):
			lPath = Application.persistentDataPath + "/";
			break;
		}
		return lPath;
	}

	public static bool mIsMobile()
	{
		if (Application.isEditor)
			return false;

		switch (Application.platform)
		{

		case (RuntimePlatform.Android):
			return true;

		case (RuntimePlatform.IPhonePlayer):
			return true;

		default:
			return false;
		}

	}

	public static bool mIsApproximately(float aValueA, float aValueB, float aTolerance)
	{
		return Mathf.Abs(aValueA - aValueB) < aTolerance;
	}

	/// <summary>
	/// Gives signed degrees in -180..180. The cross product's part along n is the sine term and the
	/// dot product is the cosine term. Example: v1 forward, v2 right and n up give atan2(1, 0) =
	/// 90.
	/// </summary>
	public static float mAngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
	{
		return Mathf.Atan2(
			Vector3.Dot(n, Vector3.Cross(v1, v2)),
			Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Headings are atan2(x, z) on the XZ plane, so pitch is ignored. DeltaAngle gives the shortest
	/// turn from A to B; for example, A facing +Z and B facing -X gives -90.
	/// </summary>
	public static float mGetSignedAngleOn2DPlane(Quaternion aRotationA, Quaternion aRotationB)
	{
		Vector3 lDirectionA = aRotationA*Vector3.forward;
		Vector3 lDirectionB = aRotationB*Vector3.forward;
		float lAngleA = Mathf.Atan2(lDirectionA.x, lDirectionA.z) * Mathf.Rad2Deg;
		float lAngleB = Mathf.Atan2(lDirectionB.x, lDirectionB.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(lAngleA, lAngleB);
	}

	public static bool mRaycast(Vector3 aPosition, float aDistance, Vector3 aDirection, int aLayerMask, bool aDraw)
	{
		Ray ray = new Ray(aPosition, aDirection);

		if (aDraw)
		{
			Debug.DrawRay(ray.origin, ray.direction*aDistance,Color.red);
		}


		if (Physics.Raycast(ray, aDistance, aLayerMask))
		{
			return true;
		}
		return false;
	}


	public static void mSetTextureOnSpriteRenderer(Texture2D tex, SpriteRenderer spRenderer)
	{
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		block.SetTexture ("_MainTex", tex);
		spRenderer.SetPropertyBlock(block);
	}

	public static string mFormatValue(int aValue)
	{
		return aValue.ToString("N0");
	}

	/// <summary>
	/// The patterns pad with zeros and insert the current culture's group separator, so 42 at 4
	/// digits gives "0,042". Longer values print in full, and widths other than 2..7 use plain
	/// ToString.
	/// </summary>
	public static string mFormatValue(int aValue, int aNumDigits)
	{
		if (aNumDigits == 7)
		{
			return aValue.ToString("0,000,000");
		}
		if (aNumDigits == 6)
		{
			return aValue.ToString("000,000");
		}
		if (aNumDigits == 5)
		{
			return aValue.ToString("00,000");
		}
		if (aNumDigits == 4)
		{
			return aValue.ToString("0,000");
		}
		if (aNumDigits == 3)
		{
			return aValue.ToString("000");
		}
		if (aNumDigits == 2)
		{
			return aValue.ToString("00");
		}
		return aValue.ToString();
	}

	/// <summary>
	/// Breaks a line after a space once aCharCount-1 characters are on the current output line,
	/// unless that space ends the input line. Words are never split. Example with aCharCount 5:
	/// "aaa bb cc" gives "aaa \nbb cc\n".
	/// </summary>
	public static string mBoxStringAtCharCount(int aCharCount, string aString)
	{
		//split text into section , possible returns
		string [] lLines = System.Text.RegularExpressions.Regex.Split(aString,"\n");
		string lDisplayText = string.Empty;

		foreach (string lLine in lLines)
		{
			int lCount = 0;

			for (int i = 0; i < lLine.Length; i++)
			{
				lDisplayText = lDisplayText + lLine[i];
				lCount++;
				if (lLine[i]==' ')
				{
					if (lCount >= aCharCount-1 && i != lLine.Length-1)
					{
						lCount =0;
						lDisplayText = lDisplayText + "\n";
					}
				}
			}
			lDisplayText = lDisplayText + "\n";
		}

		return lDisplayText;
	}

	/// <summary>
	/// Unlike mBoxStringAtCharCount, no newline follows each input line, so the lines of aString
	/// are joined end to end.
	/// </summary>
	public static string mBoxStringAtCharCountNoReturnAtTheEnd(int aCharCount, string aString)
	{
		//split text into section , possible returns
		string [] lLines = System.Text.RegularExpressions.Regex.Split(aString,"\n");
		string lDisplayText = string.Empty;

		foreach (string lLine in lLines)
		{
			int lCount = 0;

			for (int i = 0; i < lLine.Length; i++)
			{
				lDisplayText = lDisplayText + lLine[i];
				lCount++;
				if (lLine[i]==' ')
				{
					if (lCount >= aCharCount-1 && i != lLine.Length-1)
					{
						lCount =0;
						lDisplayText = lDisplayText + "\n";
					}
				}
			}
		}

		return lDisplayText;
	}

	/// <summary>
	/// Returns the time from the computed now to the next midnight, where now is aStartDate plus
	/// real seconds since startup minus aOffset. Example: a 10:00 start, 3600 s and offset 0 give
	/// 13 hours. A changed day or month gives zero.
	/// </summary>
	public static TimeSpan mAvaliateTime24h(DateTime aStartDate, int aOffset)
	{
		TimeSpan lTimeSpan = new TimeSpan (0);

		int lDeltaTime = (int)Time.realtimeSinceStartup - aOffset;

		//current time
		DateTime lNowDate = aStartDate.AddSeconds (lDeltaTime);

		//current time +1d first day is empty
		DateTime lEndDate = aStartDate.AddDays(1);
		lEndDate = new DateTime (lEndDate.Year, lEndDate.Month, lEndDate.Day);

		//more than one day difference
		if (aStartDate.Month != lNowDate.Month)
			return lTimeSpan;

		//just check the day
		if(aStartDate.Day != lNowDate.Day)
			return lTimeSpan;

		//get the difference
		lTimeSpan = new TimeSpan(lEndDate.Ticks - lNowDate.Ticks);
		return lTimeSpan;
	}

	/// <summary>
	/// The request blocks until it answers or fails. A status from 200 to 298 returns true; any
	/// exception, including the WebException GetResponse throws for error statuses, returns false.
	/// </summary>
	public static bool mIsNetworkAvailable()
	{
		try {
			var request = (HttpWebRequest)WebRequest.Create("http://www.google.com");

			using (var response = (HttpWebResponse)request.GetResponse())
				return (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
		}
		catch {
			return false;
		}
	}

	public static void mSetLayerRecursively( ref GameObject aGameObject, string aLayerName)
	{
		foreach ( Transform transform in aGameObject.GetComponentsInChildren<Transform>( true ))
		{
			transform.gameObject.layer = LayerMask.NameToLayer( aLayerName );
		}
	}

	public static string mGetUniqueIdentifier()
	{
		return Guid.NewGuid().ToString();
	}


	public static string mReverseString(string aString)
	{
		char[] charArray = aString.ToCharArray();
		System.Array.Reverse( charArray );
		return new string( charArray );
	}

	public static float mGetiOSVersion()
	{
		return 0.0f;
	}

	public static DeviceGeneration mGetDeviceGeneration()
	{
		return DeviceGeneration.Unknown;
	}

	/// <summary>
	/// Uses a comparison tree; for example, 4321 is below 100000, not below 100 or 1000, and below
	/// 10000, so it gives 4. Zero and negatives give 1.
	/// </summary>
	public static int mGetNumberCount(int aNumber)
	{
		if (aNumber < 100000) {
			// 5 or less
			if (aNumber < 100) {
				// 1 or 2
				if (aNumber < 10)
					return 1;
				else
					return 2;
			} else {
				if (aNumber < 1000)
					return 3;
				else {
					if (aNumber < 10000)
						return 4;
					else
						return 5;
				}
			}
		} else {
			// 6 or more
			if (aNumber < 10000000) {
				// 6 or 7
				if (aNumber < 1000000)
					return 6;
				else
					return 7;
			} else {
				// more than 7
				if (aNumber < 100000000)
					return 8;
				else {
					if (aNumber < 1000000000)
						return 9;
					else
						return 10;
				}
			}
		}
	}

	//SHUFFLE ARRAY
	public static void mShuffle <T>(T[] array)
	{
		// Fisher-Yates shuffle: randomIndex lies in i..length-1 because NextDouble is below 1, so
		// each slot swaps with itself or a later one.
		System.Random rand = new System.Random();
		int length = array.Length;
		for (int i = 0; i < length; i++)
		{
			int randomIndex = i + (int)(rand.NextDouble() * (length - i));
			T randomElement = array[randomIndex];
			array[randomIndex] = array[i];
			array[i] = randomElement;
		}
	}
}
