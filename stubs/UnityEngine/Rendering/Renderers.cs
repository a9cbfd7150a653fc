// Part of the stand-in for the Unity engine: renderers and the graphics settings. Nothing is drawn:
// they keep the state (materials, meshes, colours, sorting) that code sets.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = { new Material { name = "Default-Material" } };

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		/// <summary>
		/// material and materials hand back the Material objects themselves, where Unity gives each
		/// renderer its own copy on first access; sharedMaterials is just materials here.
		/// </summary>
		public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
		public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; } = new Mesh();
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		readonly Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public void Clear() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh = new Mesh();

		/// <summary>
		/// mesh returns the same Mesh as sharedMesh, where Unity copies it for this filter on first
		/// access.
		/// </summary>
		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		public static int antiAliasing { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
	}

	public enum AnisotropicFiltering
	{
		Disable,
		Enable,
		ForceEnable
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
