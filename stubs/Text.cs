// Stands in for UnityEngine's text components (TextMesh, legacy GUIText/GUITexture) and TMPro.TextMeshPro: they keep their state and draw nothing.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}

namespace TMPro
{
	public class TextMeshPro : UnityEngine.MonoBehaviour
	{
		public string text { get; set; } = "";
		public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
	}
}
