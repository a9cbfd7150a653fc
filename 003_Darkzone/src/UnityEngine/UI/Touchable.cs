using UnityEngine;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Touchable", 39)]
    public class Touchable : Graphic
	{
		public override bool Raycast(Vector2 sp, Camera eventCamera)
		{
			// Forces hit testing on even if the flag was cleared.
			raycastTarget = true;
			return base.Raycast(sp, eventCamera);
		}

		/// <summary>
		/// Override to create the mesh for the Graphic.
		/// </summary>
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			// Emits no geometry, so nothing is drawn but the rect still takes touches.
			vh.Clear();
			return;
		}
	}
}
