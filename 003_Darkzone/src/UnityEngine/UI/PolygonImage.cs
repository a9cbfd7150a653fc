/*
 * Replaces a simple Image's quad with its sprite's own mesh when that mesh has more than two
 * triangles, placing each sprite vertex in the quad's rect by its relative position in the sprite
 * bounds and keeping the sprite's UVs and triangles.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/PolygonImage", 16)]
	[RequireComponent(typeof(Image))]
	public class PolygonImage : BaseMeshEffect
	{
		protected PolygonImage()
		{
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			Image img = GetComponent<Image>();
			if (img.type != Image.Type.Simple)
			{
				return;
			}

			Sprite srite = img.overrideSprite;
 			if (srite == null 
				|| srite.triangles.Length == 6 // sprite is not mashed originaly.
				)
			{
				return;
			}

			// Vertex 0 is read as the rect's bottom-left corner and vertex 2 as its top-right.
			if (vh.currentVertCount != 4)
			{
				return;
			}

			UIVertex vertexBottomLeft = new UIVertex();
			vh.PopulateUIVertex(ref vertexBottomLeft, 0);
			var rectMin = vertexBottomLeft.position;

			UIVertex vertexTopRight = new UIVertex();
			vh.PopulateUIVertex(ref vertexTopRight, 2);
			var rectMax = vertexTopRight.position;

			int count = srite.vertices.Length;
			List<UIVertex> newVerts = new List<UIVertex>(count);

			var bCenter = srite.bounds.center;
			var inverseBounds = new Vector2(1f / srite.bounds.size.x, 1f / srite.bounds.size.y);

			for (int i = 0; i < count; i++)
			{
				UIVertex newVert = new UIVertex();

				// Example: a vertex on the bounds' left edge gives -size/2 * 1/size + 0.5 = 0, and
				// the centre gives 0.5.
				float percentX = (srite.vertices[i].x - bCenter.x) * inverseBounds.x + 0.5f;
				float percentY = (srite.vertices[i].y - bCenter.y) * inverseBounds.y + 0.5f;
				newVert.position = new Vector2(Mathf.Lerp(rectMin.x, rectMax.x, percentX), Mathf.Lerp(rectMin.y, rectMax.y, percentY));
				newVert.color = img.color;
                newVert.uv0 = srite.uv[i];

				newVerts.Add(newVert);
			}

			count = srite.triangles.Length;
			List<int> newTris = new List<int>(count);
			for (int i = 0; i < count; ++i)
			{
				newTris.Add(srite.triangles[i]);
            }

			// Indices in newTris address newVerts because both keep the sprite's vertex order.
			vh.Clear();
            vh.AddUIVertexStream(newVerts, newTris);

		}

	}
}
