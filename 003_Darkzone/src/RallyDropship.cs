/*
 * Rally dropship marker that shows three dropship sprites and mirrors them horizontally to face
 * the direction of travel.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RallyDropship : MarchDropship
{
	public Image dropshipImage2;
	public Image dropshipImage3;
	
	/// <summary>
	/// Sets march state the same way for every call: no carrier, and stage, texture, alignment
	/// colour and sound taken from the march.
	/// </summary>
	public override void Init(March march, MarchMesh marchMesh)
	{
		this.march = march;
		this.marchMesh = marchMesh;

		this.currentStage = march.Stage;
		this.carrier = null;
		UpdateTexture();
		UpdateAlignment(Player.GetCurrentPlayer().GetAlignmentWith(march.GetOwner()));
		UpdateSound();
	}
	
	public override void UpdateTexture()
	{
		if (march == null)
		{
			return;
		}

		WorldMapBuilder map = WorldSelectionController.GetSelectionController().builder;

		bool flipped = false;
		bool forward = false;
		// While returning, start and destination are swapped, so the facing follows the trip back
		// home rather than the outbound route.
		if (march.Stage == MarchStage.Returning)
		{
			Vector3 destination = map.GetTileCenter(march.StartX, march.StartY) + map.transform.position;
			Vector3 start = map.GetTileCenter(march.DestinationX, march.DestinationY) + map.transform.position;

			flipped = IsFlipped(destination, start);
			forward = IsForward(destination, start);
		}
		else
		{
			Vector3 destination = map.GetTileCenter(march.DestinationX, march.DestinationY) + map.transform.position;
			Vector3 start = map.GetTileCenter(march.StartX, march.StartY) + map.transform.position;

			flipped = IsFlipped(destination, start);
			forward = IsForward(destination, start);
		}

		// A negative X scale mirrors the whole visual, including all three images.
		visualGameObject.transform.localScale = new Vector3(flipped ? -1 : 1, 1, 1);

		dropshipImage.sprite = ResourceManager.GetDropshipSpriteResource(CarrierType.Cargo,1, forward);
		dropshipImage2.sprite = ResourceManager.GetDropshipSpriteResource(CarrierType.Combat,3, forward);
		dropshipImage3.sprite = ResourceManager.GetDropshipSpriteResource(CarrierType.Speed,4, forward);
	}
}
