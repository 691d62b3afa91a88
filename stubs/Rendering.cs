// Stands in for UnityEngine's renderers, materials, shaders and meshes: they hold state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		Dictionary<string, Color> pColors = new Dictionary<string, Color>();
		Dictionary<string, float> pFloats = new Dictionary<string, float>();
		Dictionary<string, Texture> pTextures = new Dictionary<string, Texture>();
		internal Renderer pOwner;	// the renderer whose own instance this is (Renderer.material)

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; name = ""; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			pColors = new Dictionary<string, Color>(source.pColors);
			pFloats = new Dictionary<string, float>(source.pFloats);
			pTextures = new Dictionary<string, Texture>(source.pTextures);
		}

		// Instantiate(material): a copy with its own properties
		internal override Object mCloneAsset() => new Material(this) { name = name + "(Clone)" };

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color value) { pColors[propertyName] = value; }
		public Color GetColor(string propertyName) => pColors.TryGetValue(propertyName, out Color c) ? c : Color.white;
		public void SetFloat(string propertyName, float value) { pFloats[propertyName] = value; }
		public float GetFloat(string propertyName) => pFloats.TryGetValue(propertyName, out float f) ? f : 0f;
		public void SetTexture(string propertyName, Texture value) { pTextures[propertyName] = value; }
		public Texture GetTexture(string propertyName) => pTextures.TryGetValue(propertyName, out Texture t) ? t : null;
		public bool HasProperty(string propertyName) => true;
	}

	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, Texture> pTextures = new Dictionary<string, Texture>();
		public void SetTexture(string name, Texture value) { pTextures[name] = value; }
	}

	public class Renderer : Component
	{
		Material[] pShared = new Material[0];
		MaterialPropertyBlock pBlock;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial
		{
			get { return pShared.Length > 0 ? pShared[0] : null; }
			set { if (pShared.Length == 0) pShared = new Material[1]; pShared[0] = value; }
		}

		// a copy of the array, as in Unity
		public Material[] sharedMaterials
		{
			get { return (Material[])pShared.Clone(); }
			set { pShared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// the renderer's own instance: made from the shared one on first use
		public Material material
		{
			get
			{
				if (pShared.Length == 0 || pShared[0] == null) return null;
				pShared[0] = mOwn(pShared[0]);
				return pShared[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < pShared.Length; i++)
				{
					if (pShared[i] != null) pShared[i] = mOwn(pShared[i]);
				}
				return (Material[])pShared.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material mOwn(Material m)
		{
			if (m.pOwner == this) return m;
			Material inst = new Material(m);
			inst.name = m.name + " (Instance)";
			inst.pOwner = this;
			return inst;
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { pBlock = properties; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class ParticleSystemRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] pVertices = new Vector3[0];
		int[] pTriangles = new int[0];
		Vector2[] pUV = new Vector2[0];
		Color[] pColors = new Color[0];
		internal MeshFilter pOwner;	// the filter whose own instance this is (MeshFilter.mesh)

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			pVertices = source.pVertices;
			pTriangles = source.pTriangles;
			pUV = source.pUV;
			pColors = source.pColors;
		}

		internal override Object mCloneAsset() => new Mesh(this) { name = name + "(Clone)" };

		// every get and set copies, as in Unity
		public Vector3[] vertices { get { return (Vector3[])pVertices.Clone(); } set { pVertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])pTriangles.Clone(); } set { pTriangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])pUV.Clone(); } set { pUV = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])pColors.Clone(); } set { pColors = (Color[])value.Clone(); } }
		public int vertexCount => pVertices.Length;

		public void Clear()
		{
			pVertices = new Vector3[0];
			pTriangles = new int[0];
			pUV = new Vector2[0];
			pColors = new Color[0];
		}

		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// the filter's own instance: made from the shared mesh on first use
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh { pOwner = this };
				else if (sharedMesh.pOwner != this) sharedMesh = new Mesh(sharedMesh) { pOwner = this };
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
