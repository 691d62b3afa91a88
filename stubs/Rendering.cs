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
		internal Renderer pOwner;	// the renderer whose own instance this is (Renderer.material)

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; name = ""; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			pColors = new Dictionary<string, Color>(source.pColors);
		}

		// Instantiate(material): a copy with its own properties
		internal override Object mCloneAsset() => new Material(this) { name = name + "(Clone)" };

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color value) { pColors[propertyName] = value; }
		public Color GetColor(string propertyName) => pColors.TryGetValue(propertyName, out Color c) ? c : Color.white;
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
	}

	public class ParticleSystemRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] pVertices = new Vector3[0];
		internal MeshFilter pOwner;	// the filter whose own instance this is (MeshFilter.mesh)

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			pVertices = source.pVertices;
		}

		internal override Object mCloneAsset() => new Mesh(this) { name = name + "(Clone)" };

		// every get and set copies, as in Unity
		public Vector3[] vertices { get { return (Vector3[])pVertices.Clone(); } set { pVertices = (Vector3[])value.Clone(); } }

		public void RecalculateBounds() { }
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
