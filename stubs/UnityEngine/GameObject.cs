// Stands in for UnityEngine.GameObject: components, activation (SetActive/activeInHierarchy), tag, layer,
// Find among active scene objects. A GameObject made while EngineHost.BuildingAssets is a prefab asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		internal bool mIsAsset;
		string mTag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string aName, bool aWithTransform)
		{
			name = aName;
			mIsAsset = EngineHost.BuildingAssets;
			Engine.mRegisterObject(this);
			if (aWithTransform) Engine.mAttach(this, new Transform());
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws for a tag not defined
		/// in its tag list.
		/// </summary>
		public string tag { get { return mTag; } set { mTag = value; } }
		public int layer { get; set; }
		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool lWas = activeInHierarchy;
			mActiveSelf = value;
			if (lWas != activeInHierarchy) Engine.mHierarchyActiveChanged(this, !lWas);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Engine.mAttach(this, c);
			Engine.mComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in mComponents) if (c is T) l.Add((T)(object)c);
			return l.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] a = GetComponentsInChildren<T>(false);
			return a.Length > 0 ? a[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			mCollect(mTransform, includeInactive, l);
			return l.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		static void mCollect<T>(Transform t, bool aInactive, List<T> l)
		{
			if (!aInactive && !t.mGameObject.activeInHierarchy) return;
			foreach (Component c in t.mGameObject.mComponents) if (c is T) l.Add((T)(object)c);
			foreach (Transform ch in t.mChildren) mCollect(ch, aInactive, l);
		}

		/// <summary>
		/// Only a whole-name match is tried here, whereas Unity reads a name containing '/' as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.sObjects)
				if (!g.mDestroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
