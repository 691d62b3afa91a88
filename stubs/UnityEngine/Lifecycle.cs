// Stands in for the Unity player's script lifecycle: the scene's object lists, message dispatch by name
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnPostRender, OnTriggerEnter2D),
// coroutines, deferred destruction and the frame loop that EngineHost.Step runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Messages
		{
			/// <summary>
			/// Only these nine messages are looked up and ever sent in this stub, so a behaviour's
			/// FixedUpdate, OnTriggerStay2D, OnTriggerExit2D or OnCollisionEnter2D is never called,
			/// unlike Unity, which sends them.
			/// </summary>
			internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnPostRender, OnTriggerEnter2D;
		}

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> sColliders = new List<Collider2D>();
		internal static readonly List<Camera> sCameras = new List<Camera>();
		static readonly List<MonoBehaviour> sPendingLoad = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Messages> sMsgCache = new Dictionary<Type, Messages>();
		static readonly Dictionary<Type, PropertyInfo> sIsDoneCache = new Dictionary<Type, PropertyInfo>();
		internal static readonly List<Exception> sExceptions = new List<Exception>();
		static bool sAnyDestroyed;

		// ---------- registration ----------

		internal static void mRegisterObject(GameObject g)
		{
			if (!g.mIsAsset) sObjects.Add(g);
		}

		internal static void mAttach(GameObject g, Component c)
		{
			c.mGameObject = g;
			g.mComponents.Add(c);
			if (c is Transform) g.mTransform = (Transform)c;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) mb.mMsg = mGetMessages(mb.GetType());
			if (g.mIsAsset) return;
			if (mb != null) sBehaviours.Add(mb);
			else if (c is Collider2D) sColliders.Add((Collider2D)c);
			else if (c is Camera) sCameras.Add((Camera)c);
		}

		// A component added at runtime (AddComponent): Awake + OnEnable at once if its object is active.
		internal static void mComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.mGameObject.mIsAsset) return;
			if (EngineHost.Loading) { mWaitForLoad(mb); return; }
			if (c.mGameObject.activeInHierarchy) mAwake(mb);
		}

		static void mWaitForLoad(MonoBehaviour mb)
		{
			if (mb.mWaitingLoad) return;
			mb.mWaitingLoad = true;
			sPendingLoad.Add(mb);
		}

		internal static void mFinishLoading()
		{
			MonoBehaviour[] l = sPendingLoad.ToArray();
			sPendingLoad.Clear();
			foreach (MonoBehaviour mb in l)
			{
				mb.mWaitingLoad = false;
				if (!mb.mDestroyed && !mb.mAwoken && mb.mGameObject.activeInHierarchy) mAwake(mb);
			}
		}

		// ---------- messages ----------

		static Messages mGetMessages(Type t)
		{
			Messages m;
			if (sMsgCache.TryGetValue(t, out m)) return m;
			m = new Messages();
			foreach (FieldInfo f in typeof(Messages).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
				f.SetValue(m, mFindMessage(t, f.Name));
			sMsgCache[t] = m;
			return m;
		}

		static MethodInfo mFindMessage(Type t, string aName)
		{
			const BindingFlags cF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(cF))
					if (mi.Name == aName && mi.GetParameters().Length <= (aName == "OnTriggerEnter2D" ? 1 : 0) && !mi.IsGenericMethodDefinition)
						return mi;
			return null;
		}

		internal static object mCall(MethodInfo m, MonoBehaviour mb, object aArg = null)
		{
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, aArg == null || m.GetParameters().Length == 0 ? null : new object[] { aArg });
			}
			catch (TargetInvocationException e)
			{
				mReport(e.InnerException ?? e);
				return null;
			}
		}

		internal static void mReport(Exception e)
		{
			sExceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		static void mAwake(MonoBehaviour mb)
		{
			mb.mAwoken = true;
			mCall(mb.mMsg.Awake, mb);
			mRefreshEnabled(mb);
		}

		// Sends OnEnable/OnDisable when the component's effective state (awoken, enabled, active) changes.
		internal static void mRefreshEnabled(MonoBehaviour mb)
		{
			bool lOn = mb.mAwoken && !mb.mDestroyed && mb.mEnabled && mb.mGameObject.activeInHierarchy;
			if (lOn == mb.mOnEnableSent) return;
			mb.mOnEnableSent = lOn;
			mCall(lOn ? mb.mMsg.OnEnable : mb.mMsg.OnDisable, mb);
		}

		internal static void mHierarchyActiveChanged(GameObject g, bool aNowActive)
		{
			if (g.mIsAsset) return;
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			mCollectActive(g.mTransform, l, true);
			foreach (MonoBehaviour mb in l)
			{
				if (mb.mDestroyed) continue;
				if (aNowActive)
				{
					if (mb.mAwoken) mRefreshEnabled(mb);
					else if (EngineHost.Loading) mWaitForLoad(mb);
					else if (mb.mGameObject.activeInHierarchy) mAwake(mb);
				}
				else
				{
					mRefreshEnabled(mb);
					if (!mb.mGameObject.activeInHierarchy) mb.StopAllCoroutines();
				}
			}
		}

		// The behaviours of t's subtree, skipping children that are themselves inactive (their state does not change).
		static void mCollectActive(Transform t, List<MonoBehaviour> l, bool aRoot)
		{
			if (!aRoot && !t.mGameObject.mActiveSelf) return;
			foreach (Component c in t.mGameObject.mComponents) if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
			foreach (Transform ch in t.mChildren) mCollectActive(ch, l, false);
		}

		// Awake/OnEnable for a freshly cloned hierarchy, object by object in hierarchy order.
		internal static void mStartClone(GameObject aRoot)
		{
			if (aRoot.mIsAsset) return;
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			mCollectActive(aRoot.mTransform, l, true);
			foreach (MonoBehaviour mb in l)
			{
				if (mb.mDestroyed || mb.mAwoken) continue;
				if (EngineHost.Loading) mWaitForLoad(mb);
				else if (mb.mGameObject.activeInHierarchy) mAwake(mb);
			}
		}

		static bool mRunnable(MonoBehaviour mb)
		{
			return !mb.mDestroyed && mb.mAwoken && mb.mEnabled && mb.mGameObject.activeInHierarchy;
		}

		// ---------- frame ----------

		internal static void mStep()
		{
			// A frame here has no fixed-timestep phase: triggers are tested once per frame before
			// Start and Update, while Unity runs physics and FixedUpdate on their own fixed
			// timestep, zero or more times in a frame.
			Time.mAdvance();
			Input.mFrame();
			Physics2D.mTriggerPass();
			for (int i = 0; i < sBehaviours.Count; i++)
			{
				MonoBehaviour mb = sBehaviours[i];
				if (mb.mStarted || !mRunnable(mb)) continue;
				mb.mStarted = true;
				IEnumerator r = mCall(mb.mMsg.Start, mb) as IEnumerator;
				if (r != null && mb.mGameObject.activeInHierarchy) mStartCoroutine(mb, r);
			}
			MonoBehaviour[] lSnap = sBehaviours.ToArray();
			foreach (MonoBehaviour mb in lSnap)
				if (mb.mMsg.Update != null && mb.mStarted && mRunnable(mb)) mCall(mb.mMsg.Update, mb);
			Coroutine[] lCo = sCoroutines.ToArray();
			foreach (Coroutine c in lCo) mResume(c);
			sCoroutines.RemoveAll(c => c.mDone);
			foreach (MonoBehaviour mb in lSnap)
				if (mb.mMsg.LateUpdate != null && mb.mStarted && mRunnable(mb)) mCall(mb.mMsg.LateUpdate, mb);
			// Nothing is drawn in this stub: cameras only set the order of OnPostRender, sent in
			// depth order to the behaviours on each live camera's object, whereas Unity renders
			// each camera before sending it.
			List<Camera> lCams = new List<Camera>();
			foreach (Camera cam in sCameras)
				if (!cam.mDestroyed && cam.mEnabled && cam.mGameObject.activeInHierarchy) lCams.Add(cam);
			lCams.Sort((a, b) => a.depth.CompareTo(b.depth));
			foreach (Camera cam in lCams)
				foreach (MonoBehaviour mb in cam.mGameObject.GetComponents<MonoBehaviour>())
					if (mb.mMsg.OnPostRender != null && mRunnable(mb)) mCall(mb.mMsg.OnPostRender, mb);
			mDestroyDue();
		}

		// ---------- coroutines ----------

		internal static Coroutine mStartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.mOwner = mb;
			c.mStack.Push(routine);
			if (mb.mCoroutines == null) mb.mCoroutines = new List<Coroutine>();
			mb.mCoroutines.Add(c);
			sCoroutines.Add(c);
			mAdvance(c);
			return c;
		}

		static void mResume(Coroutine c)
		{
			if (c.mDone) return;
			if (c.mOwner.mDestroyed) { c.mDone = true; return; }
			if (c.mLastFrame == Time.frameCount) return;
			// Any yielded object with a public bool isDone is waited on here until it reports
			// true, whereas Unity waits only on its own yield types, such as AsyncOperation, and
			// treats other objects as a one-frame wait.
			object w = c.mWait;
			if (w is Coroutine) { if (!((Coroutine)w).mDone) return; }
			else if (w != null)
			{
				PropertyInfo p;
				Type t = w.GetType();
				if (!sIsDoneCache.TryGetValue(t, out p))
				{
					p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
					if (p != null && p.PropertyType != typeof(bool)) p = null;
					sIsDoneCache[t] = p;
				}
				if (p != null && !(bool)p.GetValue(w)) return;
			}
			mAdvance(c);
		}

		static void mAdvance(Coroutine c)
		{
			c.mLastFrame = Time.frameCount;
			c.mWait = null;
			while (c.mStack.Count > 0 && !c.mDone)
			{
				IEnumerator e = c.mStack.Peek();
				bool lMore;
				try { lMore = e.MoveNext(); }
				catch (Exception ex) { mReport(ex); c.mDone = true; break; }
				if (!lMore) { c.mStack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.mStack.Push((IEnumerator)y); continue; }
				c.mWait = y;
				return;
			}
			c.mDone = true;
			if (c.mOwner.mCoroutines != null) c.mOwner.mCoroutines.Remove(c);
		}

		// ---------- destruction ----------

		internal static void mScheduleDestroy(Object o, float aDue)
		{
			sDestroys.Add(new KeyValuePair<Object, float>(o, aDue));
		}

		static void mDestroyDue()
		{
			while (true)
			{
				List<Object> lDue = new List<Object>();
				for (int i = 0; i < sDestroys.Count; i++)
					if (sDestroys[i].Value <= Time.time) { lDue.Add(sDestroys[i].Key); sDestroys.RemoveAt(i); i--; }
				if (lDue.Count == 0) break;
				foreach (Object o in lDue) mDestroyNow(o);
			}
			if (!sAnyDestroyed) return;
			sAnyDestroyed = false;
			sObjects.RemoveAll(o => o.mDestroyed);
			sBehaviours.RemoveAll(o => o.mDestroyed);
			sColliders.RemoveAll(o => o.mDestroyed);
			sCameras.RemoveAll(o => o.mDestroyed);
			sCoroutines.RemoveAll(c => c.mDone);
		}

		static void mDestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			sAnyDestroyed = true;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			// A Transform passed to Destroy takes down its whole GameObject in this stub, whereas
			// Unity refuses to destroy a Transform component and logs an error instead.
			if (g == null && comp is Transform) g = comp.mGameObject;
			if (g != null)
			{
				List<GameObject> lAll = new List<GameObject>();
				mCollectAll(g.mTransform, lAll);
				List<MonoBehaviour> lMbs = new List<MonoBehaviour>();
				foreach (GameObject x in lAll) foreach (Component c in x.mComponents) if (c is MonoBehaviour) lMbs.Add((MonoBehaviour)c);
				foreach (MonoBehaviour mb in lMbs)
					if (mb.mOnEnableSent) { mb.mOnEnableSent = false; mCall(mb.mMsg.OnDisable, mb); }
				foreach (MonoBehaviour mb in lMbs)
					if (mb.mAwoken && !mb.mDestroyed) mCall(mb.mMsg.OnDestroy, mb);
				if (g.mTransform.mParent != null) g.mTransform.mParent.mChildren.Remove(g.mTransform);
				foreach (GameObject x in lAll)
				{
					x.mDestroyed = true;
					foreach (Component c in x.mComponents)
					{
						c.mDestroyed = true;
						if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
					}
				}
				return;
			}
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.mOnEnableSent) { mb.mOnEnableSent = false; mCall(mb.mMsg.OnDisable, mb); }
					if (mb.mAwoken) mCall(mb.mMsg.OnDestroy, mb);
					mb.StopAllCoroutines();
				}
				comp.mGameObject.mComponents.Remove(comp);
			}
			o.mDestroyed = true;
		}

		static void mCollectAll(Transform t, List<GameObject> l)
		{
			l.Add(t.mGameObject);
			foreach (Transform ch in t.mChildren) mCollectAll(ch, l);
		}

		internal static void mReset()
		{
			foreach (GameObject g in sObjects)
			{
				g.mDestroyed = true;
				foreach (Component c in g.mComponents) c.mDestroyed = true;
			}
			sObjects.Clear(); sBehaviours.Clear(); sColliders.Clear(); sCameras.Clear();
			sPendingLoad.Clear(); sCoroutines.Clear(); sDestroys.Clear(); sExceptions.Clear();
			sAnyDestroyed = false;
		}
	}
}
