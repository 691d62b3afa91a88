// Stands in for UnityEngine.Ray, LayerMask.NameToLayer and the 3D Physics.Raycast (no 3D colliders exist here: never hits).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 pOrigin;
		Vector3 pDirection;

		public Ray(Vector3 origin, Vector3 direction) { pOrigin = origin; pDirection = direction.normalized; }

		public Vector3 origin { get { return pOrigin; } set { pOrigin = value; } }
		public Vector3 direction { get { return pDirection; } set { pDirection = value.normalized; } }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Only built-in layers resolve, and project-defined layer names give -1 here, unlike
		/// Unity.
		/// </summary>
		static readonly string[] cBUILTIN = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < cBUILTIN.Length; i++)
			{
				if (cBUILTIN[i] != null && cBUILTIN[i] == layerName) return i;
			}
			return -1;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => false;
	}
}
