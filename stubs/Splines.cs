// Stands in for Dreamteck Splines (a paid Unity asset, not available here): the members the game calls.
// Interpretation: a uniform Catmull-Rom curve through the control points (end points doubled), percent p
// mapping to point index p * (pointCount - 1); travel and projection use a sampled table.
// Points are kept local to the computer's transform; Space.World goes through that transform.
// Results (Evaluate, EvaluatePosition, Project) are in world space; the normal is -Z (faces the camera).
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
	public class Spline
	{
		public enum Direction { Backward = -1, Forward = 1 }
	}

	[Serializable]
	public struct SplinePoint
	{
		public Vector3 position;

		public SplinePoint(Vector3 position) { this.position = position; }
	}

	public class SplineResult
	{
		public Vector3 position;
		public Vector3 direction = Vector3.up;
		public Vector3 normal = Vector3.back;
		public double percent;

		public Quaternion rotation => Quaternion.LookRotation(direction, normal);
	}

	public class SplineComputer : MonoBehaviour
	{
		public enum Space { World = 0, Local = 1 }

		const int cSamples = 16; // table samples per segment

		[SerializeField] SplinePoint[] points = new SplinePoint[0];
		[NonSerialized] Vector3[] tableKey;
		[NonSerialized] float[] tableLength;

		public int pointCount => points.Length;

		public SplinePoint[] GetPoints(Space getSpace = Space.World)
		{
			SplinePoint[] result = new SplinePoint[points.Length];
			for (int i = 0; i < points.Length; i++) result[i] = GetPoint(i, getSpace);
			return result;
		}

		public SplinePoint GetPoint(int index, Space getSpace = Space.World)
		{
			SplinePoint p = points[index];
			if (getSpace == Space.World) p.position = ToWorld(p.position);
			return p;
		}

		public void SetPoints(SplinePoint[] newPoints, Space setSpace = Space.World)
		{
			SplinePoint[] copy = new SplinePoint[newPoints.Length];
			for (int i = 0; i < copy.Length; i++)
			{
				copy[i] = newPoints[i];
				if (setSpace == Space.World) copy[i].position = ToLocal(transform, newPoints[i].position);
			}
			points = copy;
		}

		public SplineResult Evaluate(double percent)
		{
			Vector3[] w = WorldPoints();
			percent = Clamp01(percent);
			Vector3 dir = Derivative(w, percent);
			if (dir.sqrMagnitude < 1e-12f) dir = Chord(w, percent);
			return new SplineResult { position = Position(w, percent), direction = dir.normalized, percent = percent };
		}

		public Vector3 EvaluatePosition(double percent) => Position(WorldPoints(), Clamp01(percent));

		// Nearest point of the curve between from and to: nearest table sample, then refined by ternary search.
		public SplineResult Project(Vector3 point, double from = 0.0, double to = 1.0)
		{
			Vector3[] w = WorldPoints();
			int last = Table(w).Length - 1;
			if (last == 0) return Evaluate(0.0);
			int first = (int)Math.Ceiling(Clamp01(from) * last), end = (int)Math.Floor(Clamp01(to) * last);
			int best = first;
			float bestDist = float.MaxValue;
			for (int k = first; k <= end; k++)
			{
				float d = (Position(w, (double)k / last) - point).sqrMagnitude;
				if (d < bestDist) { bestDist = d; best = k; }
			}
			double lo = Math.Max(Clamp01(from), (double)(best - 1) / last), hi = Math.Min(Clamp01(to), (double)(best + 1) / last);
			for (int i = 0; i < 40; i++)
			{
				double a = lo + (hi - lo) / 3.0, b = hi - (hi - lo) / 3.0;
				if ((Position(w, a) - point).sqrMagnitude <= (Position(w, b) - point).sqrMagnitude) hi = b; else lo = a;
			}
			return Evaluate((lo + hi) * 0.5);
		}

		// The percent reached after travelling distance world units from start in direction; stops at 0 and 1.
		public double Travel(double start, float distance, Spline.Direction direction = Spline.Direction.Forward)
		{
			float[] t = Table(WorldPoints());
			float target = DistanceAt(t, start) + distance * (int)direction;
			if (target <= 0f) return 0.0;
			if (target >= t[t.Length - 1]) return 1.0;
			int lo = 0, hi = t.Length - 1;
			while (hi - lo > 1) { int mid = (lo + hi) / 2; if (t[mid] < target) lo = mid; else hi = mid; }
			float span = t[hi] - t[lo];
			double f = span > 0f ? (target - t[lo]) / span : 0.0;
			return (lo + f) / (t.Length - 1);
		}

		Vector3 ToWorld(Vector3 p)
		{
			for (Transform t = transform; t != null; t = t.parent) p = t.localPosition + t.localRotation * Vector3.Scale(p, t.localScale);
			return p;
		}

		static Vector3 ToLocal(Transform t, Vector3 p)
		{
			if (t == null) return p;
			p = ToLocal(t.parent, p) - t.localPosition;
			Quaternion q = t.localRotation;
			p = new Quaternion(-q.x, -q.y, -q.z, q.w) * p;
			Vector3 s = t.localScale;
			return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
		}

		Vector3[] WorldPoints()
		{
			Vector3[] w = new Vector3[points.Length];
			for (int i = 0; i < w.Length; i++) w[i] = ToWorld(points[i].position);
			return w;
		}

		// Cumulative lengths at (pointCount - 1) * cSamples + 1 evenly spaced percents; rebuilt when the world points change.
		float[] Table(Vector3[] w)
		{
			if (tableKey != null && tableKey.Length == w.Length)
			{
				bool same = true;
				for (int i = 0; i < w.Length && same; i++) same = tableKey[i].Equals(w[i]);
				if (same) return tableLength;
			}
			int count = Math.Max(w.Length - 1, 0) * cSamples + 1;
			float[] len = new float[count];
			Vector3 prev = Position(w, 0.0);
			for (int k = 1; k < count; k++)
			{
				Vector3 p = Position(w, (double)k / (count - 1));
				len[k] = len[k - 1] + (p - prev).magnitude;
				prev = p;
			}
			tableKey = w;
			tableLength = len;
			return len;
		}

		static float DistanceAt(float[] t, double percent)
		{
			if (t.Length == 1) return 0f;
			double x = Clamp01(percent) * (t.Length - 1);
			int k = Math.Min((int)x, t.Length - 2);
			return t[k] + (float)(x - k) * (t[k + 1] - t[k]);
		}

		static double Clamp01(double v) => v < 0.0 ? 0.0 : (v > 1.0 ? 1.0 : v);

		static void Segment(Vector3[] w, double percent, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3, out float u)
		{
			int n = w.Length;
			double x = percent * (n - 1);
			int i = Math.Min((int)x, n - 2);
			u = (float)(x - i);
			p0 = w[Math.Max(i - 1, 0)]; p1 = w[i]; p2 = w[i + 1]; p3 = w[Math.Min(i + 2, n - 1)];
		}

		static Vector3 Position(Vector3[] w, double percent)
		{
			if (w.Length == 1) return w[0];
			Segment(w, percent, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3, out float u);
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
		}

		static Vector3 Derivative(Vector3[] w, double percent)
		{
			if (w.Length == 1) return Vector3.zero;
			Segment(w, percent, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3, out float u);
			return 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * u) + (3f * p1 - p0 - 3f * p2 + p3) * (3f * u * u));
		}

		// Fallback direction where the curve stands still (doubled points): the nearest non-zero chord, else up.
		static Vector3 Chord(Vector3[] w, double percent)
		{
			int i = Math.Min((int)(percent * (w.Length - 1)), w.Length - 1);
			for (int k = i; k + 1 < w.Length; k++) if (w[k + 1] != w[k]) return w[k + 1] - w[k];
			for (int k = i; k > 0; k--) if (w[k] != w[k - 1]) return w[k] - w[k - 1];
			return Vector3.up;
		}
	}

	// Base of the components that read a computer: percents are global (0..1 over the whole spline);
	// clipFrom/clipTo bound a follower's travel.
	public class SplineUser : MonoBehaviour
	{
		public SplineComputer computer { get; set; }
		public Spline.Direction direction { get; set; } = Spline.Direction.Forward;
		public double clipFrom { get; set; } = 0.0;
		public double clipTo { get; set; } = 1.0;

		public SplineResult Evaluate(double percent) => computer.Evaluate(percent);
		public Vector3 EvaluatePosition(double percent) => computer.EvaluatePosition(percent);
		public SplineResult Project(Vector3 point, double from = 0.0, double to = 1.0) => computer.Project(point, from, to);
	}

	// Moves its own transform's position along the computer (rotation is left to the game's code); the game
	// drives its followers itself (Move / SetPercent).
	public class SplineFollower : SplineUser
	{
		SplineResult result = new SplineResult();

		public SplineResult followResult => result;

		public void SetPercent(double percent)
		{
			result = Evaluate(Math.Min(Math.Max(percent, clipFrom), clipTo));
			transform.position = result.position;
		}

		// distance world units along direction, stopping at the clip range's ends
		public void Move(float distance)
		{
			SetPercent(computer.Travel(result.percent, distance, direction));
		}
	}

	// The path line's mesh: draws nothing; keeps the values the game sets.
	public class SplineRenderer : SplineUser
	{
		public Vector2 uvOffset { get; set; }

		public void RenderWithCamera(Camera cam) { }
	}
}
