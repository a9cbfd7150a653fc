/*
 * Base for location markers. Activate enables the GameObject if needed and shows the canvas and
 * renderers, Deactivate hides them and clears the bound location, and SetHidden switches
 * visibility without touching the location.
 */
using UnityEngine;
using Location = MeltaTro.Data.Location;

public class LocationBaseCanvas : AbstractLocationCanvas
{
	public Canvas canvas;

	public MeshRenderer meshRenderer;
	public MeshRenderer meshRendererLevelBracket;

	public override void Activate()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		Show();
	}

	public override void Deactivate()
	{
		Hide();

		location = null;
	}

	public void SetHidden(bool hidden)
	{
		if (hidden)
		{
			Hide();
		}
		else
		{
			Show();
		}
	}

	/// <summary>
	/// Every reference is null-checked, so a prefab may leave any of them unassigned.
	/// </summary>
	protected virtual void Hide()
	{
		if (canvas != null)
		{
			canvas.enabled = false;
		}
		if (meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}

		if (meshRendererLevelBracket != null)
		{
			meshRendererLevelBracket.enabled = false;
		}
	}

	protected virtual void Show()
	{
		if (canvas != null)
		{
			canvas.enabled = true;
		}
		if (meshRenderer != null)
		{
			meshRenderer.enabled = true;
		}
		if (meshRendererLevelBracket != null)
		{
			meshRendererLevelBracket.enabled = true;
		}
	}
}
