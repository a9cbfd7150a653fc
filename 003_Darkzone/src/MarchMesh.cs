/*
 * Draws a march path as a generated mesh from this object toward a destination transform, and
 * moves the head of that path as progress changes. InitMarchMesh builds the mesh and its
 * bookkeeping through MeshUtils and must run first, because SetProgress returns early until it
 * has. After that, each SetProgress call rewrites the head vertices and UVs of the stored mesh in
 * place. SetAlignment tints four renderer materials, and ShowMesh and HideMesh toggle the
 * renderer. SwapMarchDirection exchanges the two endpoint positions and rebuilds the path from
 * zero.
 */
using MeltaTro.Data;
using UnityEngine;

public class MarchMesh : MonoBehaviour {
	
	public MeshFilter meshFilter;
	public MeshRenderer meshRenderer;

	public float progress;
	public Transform destination;

	public float elementSize;
	public float arrowDistance;
	public float arrowWidth;

	/// <summary>
	/// Holds the generated mesh plus the target offset, width offset and tile count that
	/// UpdateMarchProgress reads; stays null until InitMarchMesh runs.
	/// </summary>
	MarchMeshData marchMeshData;

	bool marchInitialised;

	public void InitMarchMesh(float progress)
	{
		this.progress = progress;
		// The path is generated from destination.localPosition, so it lies in the space of the
		// destination's parent, and the starting progress is passed in as well.
		marchMeshData = MeshUtils.GenerateMarchPath(destination.localPosition, progress, elementSize, arrowDistance, arrowWidth);
		meshFilter.mesh = marchMeshData.mesh;
		marchInitialised = true;
	}

	public bool HasMeshData()
	{
		return marchInitialised;
	}

	public void HideMesh()
	{
		if (meshRenderer.enabled)
		{
			meshRenderer.enabled = false;	
		}
	}
	
	public void ShowMesh()
	{
		if (!meshRenderer.enabled)
		{
			meshRenderer.enabled = true;	
		}
	}

	public void SetAlignment(PlayerAlignmentType alignmentType)
	{
		// Each case writes the same hue value into materials 0 to 3 through the shared hue shader
		// id, so the renderer needs at least four materials; any alignment outside these three
		// cases leaves the hue as it was.
		switch (alignmentType)
		{
			case PlayerAlignmentType.Enemy:
				meshRenderer.materials[0].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.enemyHue);
				meshRenderer.materials[1].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.enemyHue);
				meshRenderer.materials[2].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.enemyHue);
				meshRenderer.materials[3].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.enemyHue);
				break;
			case PlayerAlignmentType.Friendly:
				meshRenderer.materials[0].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.friendlyHue);
				meshRenderer.materials[1].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.friendlyHue);
				meshRenderer.materials[2].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.friendlyHue);
				meshRenderer.materials[3].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.friendlyHue);
				break;
			case PlayerAlignmentType.NonAggression:
				meshRenderer.materials[0].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.napHue);
				meshRenderer.materials[1].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.napHue);
				meshRenderer.materials[2].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.napHue);
				meshRenderer.materials[3].SetFloat(ColorUtils.GetShaderHueShiftId(), ColorUtils.napHue);
				break;
		}
	}

	public void SetProgress(float progress)
	{
		if (!marchInitialised)
		{
			return;
		}
			
		this.progress = progress;
		UpdateMarchProgress();				
	}
	
	private void UpdateMarchProgress()
	{
		//Get the actual line Position
		Vector3 marchHeadPosition = marchMeshData.relativeTargetPosition * progress;

		//Get the mesh vertices
		Vector3[] vertices = marchMeshData.mesh.vertices;
		
		//Update the vertices (the points on the line that define the line) having modified them.
		vertices[2] = marchHeadPosition + marchMeshData.marchWidthOffset;
		// Together with the line above, both vertex pairs (2 and 3, 4 and 5) are placed on the
		// head, spread to either side by marchWidthOffset.
		vertices[3] = marchHeadPosition - marchMeshData.marchWidthOffset;
		vertices[4] = marchHeadPosition + marchMeshData.marchWidthOffset;
		vertices[5] = marchHeadPosition - marchMeshData.marchWidthOffset;

		//Work out how much of the road is covered, so we can set the uv mapping so that the arrows stay stationary
		float coveredTiles = marchMeshData.numTiles * progress;
		// Example: with numTiles 10 and progress 0.3, covered is 3 and remaining is 7. The head
		// UVs get U 3 and the far end gets U 10, because covered plus remaining always equals
		// numTiles. Texture density per unit of length therefore stays fixed and the arrows do not
		// slide as the head moves.
		float remainingTiles = marchMeshData.numTiles - coveredTiles;
		
		Vector2[] uvs = marchMeshData.mesh.uv;
		uvs[2] = new Vector2(coveredTiles, 1f);
		uvs[3] = new Vector2(coveredTiles, 0f);
		uvs[4] = new Vector2(coveredTiles, 1f);
		uvs[5] = new Vector2(coveredTiles, 0f);
		uvs[6] = new Vector2(coveredTiles + remainingTiles, 1f);
		uvs[7] = new Vector2(coveredTiles + remainingTiles, 0f);

		//Set the new vertices
		meshFilter.mesh.vertices = vertices;
		// Mesh.vertices and Mesh.uv hand back copies, so the edits above take effect only when the
		// arrays are assigned back here.
		meshFilter.mesh.uv = uvs;
	}
	
	public void SwapMarchDirection()
	{
		// The renderer is made visible before the rebuild so the reversed path shows at once.
		ShowMesh();
		//we want the target to be location 0, and the station to be location 1
		//so we simply swap them
		Vector3 temp = this.transform.position;
		this.transform.position = destination.position;
		destination.position = temp;
		
		// Rebuilding at progress 0 puts the head at the new start point.
		InitMarchMesh(0f);
		
	}

	public void DestroyMesh()
	{
		// Destroys the mesh held by the filter and also the one kept in marchMeshData, checking
		// each for null first.
		if (meshFilter.mesh != null)
		{
			Destroy(meshFilter.mesh);	
		}

		if (marchMeshData != null && marchMeshData.mesh != null)
		{
			Destroy(marchMeshData.mesh);	
		}
	}


}

public class MarchMeshData
{
	/// <summary>
	/// Each MarchMeshData allocates its own new Mesh when constructed.
	/// </summary>
	public Mesh mesh = new Mesh();
	public Vector3 relativeTargetPosition;
	public Vector3 marchWidthOffset;
	public float numTiles;
}
