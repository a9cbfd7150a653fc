// Part of the stand-in for the Unity engine: the UI canvas and its parts. Nothing is drawn: they
// keep the state that code sets.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		static Material s_DefaultMaterial;

		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public static Material GetDefaultCanvasMaterial() => s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
	}

	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;

		public Mesh mesh { get; private set; }
		public Material material { get; private set; }

		public void SetColor(Color color) => m_Color = color;
		public Color GetColor() => m_Color;
		public void SetMesh(Mesh mesh) => this.mesh = mesh;
		public void SetMaterial(Material material, Texture texture) => this.material = material;
		public void Clear() => mesh = null;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
