// Part of the stand-in for the Unity engine: other assets (fonts, text assets, audio clips,
// meshes). Art is not loaded: each is a blank placeholder that keeps what code sets on it.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		// no glyphs are read: the advance is the text generator's estimate of an average glyph
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			info = new CharacterInfo { index = ch, size = size, advance = Mathf.RoundToInt((size > 0 ? size : 14) * TextGenerator.GlyphWidth) };
			return true;
		}
	}

	public struct CharacterInfo
	{
		public int index;
		public int size;
		public int advance;
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text => Encoding.UTF8.GetString(m_Bytes);
		public byte[] bytes => m_Bytes;
		public override string ToString() => text;
	}

	// a blank clip: no sound, no length
	public sealed class AudioClip : Object
	{
		public float length => 0f;
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		int[][] m_Triangles = { new int[0] };

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		// all submeshes' triangles; set, the mesh has one submesh
		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] t in m_Triangles) all.AddRange(t); return all.ToArray(); }
			set { m_Triangles = new[] { (int[])value.Clone() }; }
		}
		public int subMeshCount
		{
			get { return m_Triangles.Length; }
			set { Array.Resize(ref m_Triangles, Math.Max(1, value)); for (int i = 0; i < m_Triangles.Length; i++) m_Triangles[i] = m_Triangles[i] ?? new int[0]; }
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Triangles = new[] { new int[0] };
		}
		public void SetVertices(List<Vector3> inVertices) => m_Vertices = inVertices.ToArray();
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) m_Uv = uvs.ToArray(); }
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= m_Triangles.Length)
				throw new IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
			m_Triangles[submesh] = (int[])triangles.Clone();
		}
		public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles.ToArray(), submesh);
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}
}
