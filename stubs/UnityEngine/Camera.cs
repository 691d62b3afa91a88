// Stands in for UnityEngine.Camera: an orthographic camera whose aspect follows the screen; converts
// between screen pixels and world points; draws nothing. Camera.main = the first enabled camera tagged MainCamera.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float mAspect = -1f;

		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }

		public float aspect
		{
			get { return mAspect > 0f ? mAspect : (float)Screen.width / Screen.height; }
			set { mAspect = value; }
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.sCameras)
					if (!c.mDestroyed && c.mEnabled && c.mGameObject.tag == "MainCamera" && c.mGameObject.activeInHierarchy) return c;
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 l = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
			Vector3 r = Q.Rot(transform.rotation, l), p = transform.position;
			return new Vector3(p.x + r.x, p.y + r.y, p.z + r.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			Vector3 l = Q.Rot(Q.Inv(transform.rotation), new Vector3(position.x - p.x, position.y - p.y, position.z - p.z));
			float h = orthographicSize, w = h * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f * Screen.width, (l.y / h + 1f) * 0.5f * Screen.height, l.z);
		}
	}
}
