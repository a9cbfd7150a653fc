using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dropship drawn on a march's path: it stands on the path at the march's progress, shows the
/// march's carrier facing the way it moves, takes the frame colour of its owner's alignment with the
/// current player, and plays the current player's march sounds as the stage changes.
/// </summary>
public class MarchDropship : MonoBehaviour
{
	public GameObject visualGameObject;
	public Image dropshipImage;
	public Image dropshipFrame;

	protected March march;
	protected MarchMesh marchMesh;
	protected MarchStage currentStage;
	protected Carrier carrier;

	public virtual void Init(March march, MarchMesh marchMesh)
	{
		this.march = march;
		this.marchMesh = marchMesh;

		this.currentStage = march.Stage;
		this.carrier = march.GetNetworkCarrier();
		UpdateTexture();
		UpdateAlignment(Player.GetCurrentPlayer().GetAlignmentWith(march.GetOwner()));
		UpdateSound();
	}

	public March GetMarch()
	{
		return march;
	}

	public void Update()
	{
		if (march == null)
		{
			return;
		}
		if (march.Stage != currentStage)
		{
			currentStage = march.Stage;
			UpdateTexture();
			UpdateSound();
		}
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		WorldMapBuilder map = WorldSelectionController.GetSelectionController().builder;
		Vector3 start = map.GetTileCenter(march.StartX, march.StartY);
		Vector3 destination = map.GetTileCenter(march.DestinationX, march.DestinationY);
		float progress = march.Stage == MarchStage.Interacting ? 1f : Mathf.Clamp01(march.GetProgress());
		Vector3 position = march.Stage == MarchStage.Returning ? Vector3.Lerp(destination, start, progress) : Vector3.Lerp(start, destination, progress);
		position += map.transform.position;
		position.y = WorldMapController.ObjectHeight;
		transform.position = position;
	}

	public virtual void UpdateTexture()
	{
		if (march == null)
		{
			return;
		}

		WorldMapBuilder map = WorldSelectionController.GetSelectionController().builder;
		Vector3 start = map.GetTileCenter(march.StartX, march.StartY) + map.transform.position;
		Vector3 destination = map.GetTileCenter(march.DestinationX, march.DestinationY) + map.transform.position;
		// A returning march flies from its destination back to its start.
		if (march.Stage == MarchStage.Returning)
		{
			Vector3 swap = start;
			start = destination;
			destination = swap;
		}

		visualGameObject.transform.localScale = new Vector3(IsFlipped(destination, start) ? -1 : 1, 1, 1);
		CarrierType carrierType = carrier != null ? carrier.GetCarrierType() : CarrierType.Cargo;
		int level = carrier != null ? carrier.Level : 1;
		dropshipImage.sprite = ResourceManager.GetDropshipSpriteResource(carrierType, level, IsForward(destination, start));
	}

	public void UpdateAlignment(PlayerAlignmentType alignment)
	{
		if (dropshipFrame == null)
		{
			return;
		}
		switch (alignment)
		{
			case PlayerAlignmentType.Enemy:
				dropshipFrame.color = ColorUtils.dropshipFrameEnemyColor;
				break;
			case PlayerAlignmentType.NonAggression:
				dropshipFrame.color = ColorUtils.dropshipFrameNAPColor;
				break;
			default:
				dropshipFrame.color = ColorUtils.dropshipFrameFriendlyColor;
				break;
		}
	}

	public void UpdateSound()
	{
		if (!march.GetOwner().IsCurrentPlayer() || SoundManager.instance == null)
		{
			return;
		}
		AudioClip clip = null;
		switch (march.Stage)
		{
			case MarchStage.Marching:
				clip = SoundUtils.GetMarchStartedSound(march.Intent);
				break;
			case MarchStage.Interacting:
				clip = SoundUtils.GetMarchArrivedSound(march.Intent);
				break;
			case MarchStage.Returning:
				clip = SoundUtils.GetMarchReturningSound(march.Intent);
				break;
		}
		if (clip != null)
		{
			SoundManager.instance.PlaySingleWorldSFX(clip);
		}
	}

	/// <summary>
	/// The sprite faces right; a ship flying to the left is mirrored.
	/// </summary>
	protected static bool IsFlipped(Vector3 destination, Vector3 start)
	{
		return destination.x < start.x;
	}

	/// <summary>
	/// Forward is away from the viewer, up the map.
	/// </summary>
	protected static bool IsForward(Vector3 destination, Vector3 start)
	{
		return destination.z > start.z;
	}
}
