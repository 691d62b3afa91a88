/*
 * Carries a notification: the sending component, a name and an optional Hashtable, which stays
 * null with the two-argument constructor.
 */
using System.Collections;
using UnityEngine;

public class clNotification
{
    public Component pSender;
	public string pName;
	public Hashtable pData;

	public clNotification(Component aSender, string aName)
	{
		pSender = aSender;
		pName = aName;
	}

	public clNotification(Component aSender, string aName, Hashtable aData)
	{
		pSender = aSender;
		pName = aName;
		pData = aData;
	}
}
