// Stands in for UnityEngine.Physics2D, Collider and the 2D colliders (Box, Circle, Polygon): shapes in world space
// through their transform (position, rotation, lossy scale); OverlapPoint; and the trigger pass run each
// frame: when two enabled colliders (at least one isTrigger) on active scene objects start to overlap,
// OnTriggerEnter2D(other) goes to the MonoBehaviours of both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The 3D collider: named by a game signature only; nothing creates one.
	public class Collider : Component { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		// World shape: a circle (mCircle) or polygon paths; plus its bounding box.
		internal bool mCircle;
		internal Vector2 mCenter;
		internal float mRadius, mMinX, mMinY, mMaxX, mMaxY;
		internal List<Vector2[]> mPolys = new List<Vector2[]>();

		internal virtual void mBuildShape() { }

		internal Vector2 mWorld(float x, float y)
		{
			Vector3 w = transform.TransformPoint(new Vector3(x, y, 0f));
			return new Vector2(w.x, w.y);
		}

		internal void mPolyBounds()
		{
			mCircle = false;
			mMinX = mMinY = float.MaxValue;
			mMaxX = mMaxY = float.MinValue;
			foreach (Vector2[] p in mPolys)
				foreach (Vector2 v in p)
				{
					mMinX = Math.Min(mMinX, v.x); mMaxX = Math.Max(mMaxX, v.x);
					mMinY = Math.Min(mMinY, v.y); mMaxY = Math.Max(mMaxY, v.y);
				}
		}

		internal bool mLive { get { return !mDestroyed && mEnabled && mGameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override void mBuildShape()
		{
			float hx = size.x * 0.5f, hy = size.y * 0.5f, ox = offset.x, oy = offset.y;
			mPolys.Clear();
			mPolys.Add(new[] { mWorld(ox - hx, oy - hy), mWorld(ox + hx, oy - hy), mWorld(ox + hx, oy + hy), mWorld(ox - hx, oy + hy) });
			mPolyBounds();
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void mBuildShape()
		{
			mCircle = true;
			mCenter = mWorld(offset.x, offset.y);
			Vector3 s = transform.lossyScale;
			mRadius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			mMinX = mCenter.x - mRadius; mMaxX = mCenter.x + mRadius;
			mMinY = mCenter.y - mRadius; mMaxY = mCenter.y + mRadius;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> mPaths = new List<Vector2[]>
		{
			new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
		};

		public int pathCount
		{
			get { return mPaths.Count; }
			set
			{
				while (mPaths.Count > value) mPaths.RemoveAt(mPaths.Count - 1);
				while (mPaths.Count < value) mPaths.Add(new Vector2[0]);
			}
		}

		public Vector2[] points
		{
			get { return mPaths.Count > 0 ? (Vector2[])mPaths[0].Clone() : new Vector2[0]; }
			set { mPaths.Clear(); mPaths.Add((Vector2[])value.Clone()); }
		}

		public Vector2[] GetPath(int index) { return (Vector2[])mPaths[index].Clone(); }

		public void SetPath(int index, Vector2[] points)
		{
			if (index >= mPaths.Count) pathCount = index + 1;
			mPaths[index] = (Vector2[])points.Clone();
		}

		internal override void mBuildShape()
		{
			mPolys.Clear();
			foreach (Vector2[] p in mPaths)
			{
				Vector2[] w = new Vector2[p.Length];
				for (int i = 0; i < p.Length; i++) w[i] = mWorld(p[i].x + offset.x, p[i].y + offset.y);
				mPolys.Add(w);
			}
			mPolyBounds();
		}
	}

	public sealed class Physics2D
	{
		static HashSet<long> sPairs = new HashSet<long>();

		internal static void mReset() { sPairs.Clear(); }

		// The enabled collider on an active object that contains the point; the nearest the camera (lowest z) first.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			float bestZ = 0f;
			foreach (Collider2D c in Engine.sColliders)
			{
				if (!c.mLive) continue;
				c.mBuildShape();
				if (!mContains(c, point)) continue;
				float z = c.transform.position.z;
				if (best == null || z < bestZ) { best = c; bestZ = z; }
			}
			return best;
		}

		/// <summary>
		/// Trigger contacts here need no Rigidbody2D and ignore layers, and only the frame an
		/// overlap starts is reported; Unity needs a Rigidbody2D on at least one side and filters
		/// pairs through the layer collision matrix.
		/// </summary>
		internal static void mTriggerPass()
		{
			List<Collider2D> l = new List<Collider2D>();
			foreach (Collider2D c in Engine.sColliders)
				if (c.mLive) { c.mBuildShape(); l.Add(c); }
			l.Sort((a, b) => a.mMinX.CompareTo(b.mMinX));
			HashSet<long> lNow = new HashSet<long>();
			List<KeyValuePair<Collider2D, Collider2D>> lNew = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < l.Count; i++)
			{
				Collider2D a = l[i];
				for (int j = i + 1; j < l.Count && l[j].mMinX <= a.mMaxX; j++)
				{
					Collider2D b = l[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (b.mMinY > a.mMaxY || b.mMaxY < a.mMinY || a.mGameObject == b.mGameObject) continue;
					if (!mOverlap(a, b)) continue;
					long k = a.mId < b.mId ? ((long)a.mId << 32) | (uint)b.mId : ((long)b.mId << 32) | (uint)a.mId;
					lNow.Add(k);
					if (!sPairs.Contains(k)) lNew.Add(a.mId < b.mId ? new KeyValuePair<Collider2D, Collider2D>(a, b) : new KeyValuePair<Collider2D, Collider2D>(b, a));
				}
			}
			sPairs = lNow;
			lNew.Sort((x, y) => x.Key.mId != y.Key.mId ? x.Key.mId.CompareTo(y.Key.mId) : x.Value.mId.CompareTo(y.Value.mId));
			foreach (KeyValuePair<Collider2D, Collider2D> p in lNew)
			{
				if (!p.Key.mLive || !p.Value.mLive)
				{
					sPairs.Remove(p.Key.mId < p.Value.mId ? ((long)p.Key.mId << 32) | (uint)p.Value.mId : ((long)p.Value.mId << 32) | (uint)p.Key.mId);
					continue;
				}
				mSend(p.Key.mGameObject, p.Value);
				mSend(p.Value.mGameObject, p.Key);
			}
		}

		static void mSend(GameObject g, Collider2D aOther)
		{
			if (g.mDestroyed) return;
			foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				if (mb.mAwoken && !mb.mDestroyed && mb.mMsg.OnTriggerEnter2D != null) Engine.mCall(mb.mMsg.OnTriggerEnter2D, mb, aOther);
		}

		internal static bool mContains(Collider2D c, Vector2 p)
		{
			if (c.mCircle)
			{
				float dx = p.x - c.mCenter.x, dy = p.y - c.mCenter.y;
				return dx * dx + dy * dy <= c.mRadius * c.mRadius;
			}
			if (p.x < c.mMinX || p.x > c.mMaxX || p.y < c.mMinY || p.y > c.mMaxY) return false;
			bool lIn = false;
			foreach (Vector2[] poly in c.mPolys)
				for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
					if ((poly[i].y > p.y) != (poly[j].y > p.y)
						&& p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
						lIn = !lIn;
			return lIn;
		}

		static bool mOverlap(Collider2D a, Collider2D b)
		{
			if (a.mCircle && b.mCircle)
			{
				float dx = a.mCenter.x - b.mCenter.x, dy = a.mCenter.y - b.mCenter.y, r = a.mRadius + b.mRadius;
				return dx * dx + dy * dy <= r * r;
			}
			if (b.mCircle) { Collider2D t = a; a = b; b = t; }
			if (a.mCircle)
			{
				if (mContains(b, a.mCenter)) return true;
				foreach (Vector2[] poly in b.mPolys)
					for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
						if (mSegDist2(a.mCenter, poly[j], poly[i]) <= a.mRadius * a.mRadius) return true;
				return false;
			}
			foreach (Vector2[] pa in a.mPolys)
				for (int i = 0, j = pa.Length - 1; i < pa.Length; j = i++)
					foreach (Vector2[] pb in b.mPolys)
						for (int k = 0, m = pb.Length - 1; k < pb.Length; m = k++)
							if (mSegCross(pa[j], pa[i], pb[m], pb[k])) return true;
			foreach (Vector2[] pa in a.mPolys) if (pa.Length > 0 && mContains(b, pa[0])) return true;
			foreach (Vector2[] pb in b.mPolys) if (pb.Length > 0 && mContains(a, pb[0])) return true;
			return false;
		}

		static float mSegDist2(Vector2 p, Vector2 a, Vector2 b)
		{
			float vx = b.x - a.x, vy = b.y - a.y, wx = p.x - a.x, wy = p.y - a.y;
			float l2 = vx * vx + vy * vy;
			float t = l2 == 0f ? 0f : Math.Max(0f, Math.Min(1f, (wx * vx + wy * vy) / l2));
			float dx = wx - t * vx, dy = wy - t * vy;
			return dx * dx + dy * dy;
		}

		static float mCross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

		static bool mSegCross(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			float d1 = mCross(p3, p4, p1), d2 = mCross(p3, p4, p2), d3 = mCross(p1, p2, p3), d4 = mCross(p1, p2, p4);
			if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
			return (d1 == 0 && mOnSeg(p3, p4, p1)) || (d2 == 0 && mOnSeg(p3, p4, p2))
				|| (d3 == 0 && mOnSeg(p1, p2, p3)) || (d4 == 0 && mOnSeg(p1, p2, p4));
		}

		static bool mOnSeg(Vector2 a, Vector2 b, Vector2 p)
		{
			return Math.Min(a.x, b.x) <= p.x && p.x <= Math.Max(a.x, b.x) && Math.Min(a.y, b.y) <= p.y && p.y <= Math.Max(a.y, b.y);
		}
	}
}
