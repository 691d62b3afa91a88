// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine: components on a GameObject,
// the enabled flag (OnEnable/OnDisable) and coroutines. Messages are sent by Engine (Lifecycle.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour) Engine.mRefreshEnabled((MonoBehaviour)this);
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;          // null: next frame; Coroutine; or an object with a bool isDone
		internal bool mDone;
		internal int mLastFrame = -1;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mOnEnableSent, mStarted, mWaitingLoad;
		internal Engine.Messages mMsg;
		internal List<Coroutine> mCoroutines;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.mStartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			if (mCoroutines == null) return;
			foreach (Coroutine c in mCoroutines) c.mDone = true;
			mCoroutines.Clear();
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
