// Stands in for UnityEngine.Transform: the parent/child hierarchy and local/world position, rotation and
// scale composed through the parent chain (exact TRS composition; lossyScale is the product of scales).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		// Setting the parent keeps the world position, rotation and (lossy) scale.
		public Transform parent
		{
			get { return mParent; }
			set { mSetParent(value); }
		}

		void mSetParent(Transform p)
		{
			if ((object)p == mParent) return;
			for (Transform t = p; t != null; t = t.mParent) if (t == this) return;
			Vector3 lPos = position, lScale = lossyScale;
			Quaternion lRot = rotation;
			bool lWasActive = mGameObject.activeInHierarchy;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			position = lPos;
			rotation = lRot;
			Vector3 ps = p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
			mLocalScale = new Vector3(Q.Div(lScale.x, ps.x), Q.Div(lScale.y, ps.y), Q.Div(lScale.z, ps.z));
			if (lWasActive != mGameObject.activeInHierarchy) Engine.mHierarchyActiveChanged(mGameObject, !lWasActive);
		}

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : Q.Mul(mParent.rotation, mLocalRotation); }
			set { mLocalRotation = mParent == null ? value : Q.Mul(Q.Inv(mParent.rotation), value); }
		}

		internal Vector3 lossyScale
		{
			get
			{
				if (mParent == null) return mLocalScale;
				Vector3 p = mParent.lossyScale;
				return new Vector3(p.x * mLocalScale.x, p.y * mLocalScale.y, p.z * mLocalScale.z);
			}
		}

		public Vector3 forward { get { return Q.Rot(rotation, new Vector3(0f, 0f, 1f)); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = Q.Rot(mLocalRotation, new Vector3(p.x * mLocalScale.x, p.y * mLocalScale.y, p.z * mLocalScale.z));
			Vector3 l = new Vector3(s.x + mLocalPosition.x, s.y + mLocalPosition.y, s.z + mLocalPosition.z);
			return mParent == null ? l : mParent.TransformPoint(l);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (mParent != null) p = mParent.InverseTransformPoint(p);
			Vector3 r = Q.Rot(Q.Inv(mLocalRotation), new Vector3(p.x - mLocalPosition.x, p.y - mLocalPosition.y, p.z - mLocalPosition.z));
			return new Vector3(Q.Div(r.x, mLocalScale.x), Q.Div(r.y, mLocalScale.y), Q.Div(r.z, mLocalScale.z));
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Q.AngleAxis(angle, axis);
			Vector3 d = position;
			Vector3 r = Q.Rot(q, new Vector3(d.x - point.x, d.y - point.y, d.z - point.z));
			position = new Vector3(point.x + r.x, point.y + r.y, point.z + r.z);
			rotation = Q.Mul(q, rotation);
		}

		public void Translate(float x, float y, float z)
		{
			Vector3 d = Q.Rot(rotation, new Vector3(x, y, z));
			Vector3 p = position;
			position = new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}

		public int childCount { get { return mChildren.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return mChildren[index]; }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.mChildren) if (c.mGameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
	}

	// Quaternion/vector helpers the hierarchy needs (kept here so Transform works on the fields alone).
	internal static class Q
	{
		internal static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		internal static Quaternion Make(float x, float y, float z, float w)
		{
			Quaternion q = Quaternion.identity;
			q.x = x; q.y = y; q.z = z; q.w = w;
			return q;
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return Make(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inv(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) return Quaternion.identity;
			return Make(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Vector3 Rot(Quaternion q, Vector3 v)
		{
			// v' = v + 2w(u x v) + 2u x (u x v)
			float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		internal static Quaternion AngleAxis(float aDegrees, Vector3 axis)
		{
			float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (len == 0f) return Quaternion.identity;
			float h = aDegrees * (float)Math.PI / 360f, s = (float)Math.Sin(h) / len;
			return Make(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
	}
}
