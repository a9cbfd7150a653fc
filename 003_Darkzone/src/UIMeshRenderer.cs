/*
 * Draws the assigned mesh with the assigned material through the required CanvasRenderer, also in
 * edit mode. The mesh is pushed when the component is enabled and cleared when it is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]
public class UIMeshRenderer : MonoBehaviour
{
	public Mesh mesh;
    public Material material;
    private CanvasRenderer canvasRenderer;

    public float scale=1f;
	
	public void Awake()
    {
        canvasRenderer = GetComponent<CanvasRenderer>();
    }

	public void OnEnable() {
        SetMesh();
	}

	public void OnDisable()
	{
		canvasRenderer.Clear();
	}

    public void SetMesh()
    {
		// Cleared first, so a missing mesh or material leaves nothing drawn instead of the
		// previous mesh.
		canvasRenderer.Clear();
		if (mesh == null) {
			return;
		}

		if (material == null) {
			return;
		}

		canvasRenderer.SetMaterial(material, null);
		canvasRenderer.SetMesh(mesh);
       
    }
}
