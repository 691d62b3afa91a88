// Stands in for UnityEngine.Object: names, instance ids, Instantiate (cloning), deferred Destroy and
// Unity's "fake null" (a destroyed object compares equal to null).
using System;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool mIsNull(Object o) { return (object)o == null || o.mDestroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = mIsNull(x), yn = mIsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !mIsNull(exists); }

		// Assets other than GameObjects/Components (materials, meshes, ...) clone as a shallow copy with a new id.
		internal virtual Object mCloneAsset()
		{
			Object c = (Object)MemberwiseClone();
			c.mId = ++sNextId;
			c.mDestroyed = false;
			return c;
		}

		public static Object Instantiate(Object original)
		{
			if (mIsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.mInstantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (mIsNull(obj)) return;
			Engine.mScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
	}
}
