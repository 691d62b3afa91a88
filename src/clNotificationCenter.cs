using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Name-based notifications: posting a name calls the public method of that name on every live
/// observer registered for it, with a clNotification when the method takes one. Observers without
/// such a method are skipped.
/// </summary>
public class clNotificationCenter
{
	#region Internal

	private static Dictionary<string, List<Component>> pObservers = new Dictionary<string, List<Component>>();

	#endregion

	#region Observers

	public static void AddObserver(Component aObserver, string aName)
	{
		List<Component> wList;
		if(!pObservers.TryGetValue(aName, out wList)) {
			wList = new List<Component>();
			pObservers[aName] = wList;
		}
		if(!wList.Contains(aObserver)) {
			wList.Add(aObserver);
		}
	}

	public static void RemoveObserver(Component aObserver, string aName)
	{
		List<Component> wList;
		if(pObservers.TryGetValue(aName, out wList)) {
			wList.Remove(aObserver);
		}
	}

	#endregion

	#region Notifications

	public static void PostNotification(Component aSender, string aName)
	{
		PostNotification(aSender, aName, null);
	}

	public static void PostNotification(Component aSender, string aName, Hashtable aData)
	{
		List<Component> wList;
		if(!pObservers.TryGetValue(aName, out wList)) {
			return;
		}
		// Destroyed observers never unregister (e.g. clGameManager); they are dropped here.
		wList.RemoveAll(wObserver => wObserver == null);
		clNotification wNotification = new clNotification(aSender, aName, aData);
		// A handler may add or remove observers, so a copy is walked; one removed meanwhile is skipped.
		foreach(Component wObserver in wList.ToArray()) {
			if(wObserver == null || !wList.Contains(wObserver)) {
				continue;
			}
			MethodInfo wMethod = wObserver.GetType().GetMethod(aName, BindingFlags.Public | BindingFlags.Instance);
			if(wMethod == null) {
				continue;
			}
			object[] wArgs = wMethod.GetParameters().Length == 1 ? new object[] { wNotification } : null;
			wMethod.Invoke(wObserver, BindingFlags.DoNotWrapExceptions, null, wArgs, null);
		}
	}

	#endregion
}
