/*
 * Keeps one marker object for each contesting march, grouped by the march owner's unique id.
 * UpdateCity rebuilds one owner's set from that owner's marches: it creates markers for new
 * contest marches and destroys those whose march no longer qualifies. Init must run first, because
 * without resources UpdateCity does nothing.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;

/// <summary>
/// Marks the tiles being contested on the world map: each contest march that is interacting gets
/// the contested territory marker of its owner's alignment with the current player on its
/// destination tile, until the march stops contesting or Reset clears the map.
/// </summary>
public class WorldMapContestingController
{
	/// <summary>
	/// The outer key is the owner's UniqueId and the inner key is the march Id.
	/// </summary>
	private readonly Dictionary<long, Dictionary<long, GameObject>> markers = new Dictionary<long, Dictionary<long, GameObject>>();
	private TileSelectionResources resources;

	public void Init()
	{
		resources = ResourceManager.GetTileInfoPanelResources();
	}

	public void UpdateCity(City city)
	{
		Player owner = city.Owner;
		WorldMapController controller = WorldMapController.Get();
		if (owner == null || resources == null || controller == null)
		{
			return;
		}

		Dictionary<long, GameObject> ownerMarkers;
		if (!markers.TryGetValue(owner.UniqueId, out ownerMarkers))
		{
			ownerMarkers = new Dictionary<long, GameObject>();
			markers.Add(owner.UniqueId, ownerMarkers);
		}

		// These are the ids of marches still contesting on this pass; any marker outside this set
		// is removed below.
		HashSet<long> contesting = new HashSet<long>();
		foreach (March march in owner.GetMarches())
		{
			if (march.Intent != MarchIntent.Contest || march.Stage != MarchStage.Interacting)
			{
				continue;
			}
			contesting.Add(march.Id);
			// An existing marker is left where it was placed, so a march that is already marked is
			// never moved.
			if (!ownerMarkers.ContainsKey(march.Id))
			{
				GameObject marker = UnityUtils.Instantiate(GetMarkerPrefab(owner), GameScene.Get().worldObjectGroup);
				marker.transform.position = controller.GetPosition(march.DestinationX, march.DestinationY, WorldMapController.ObjectHeight);
				ownerMarkers.Add(march.Id, marker);
			}
		}

		// Removal is deferred because a Dictionary cannot be changed while it is being enumerated.
		List<long> ended = new List<long>();
		foreach (KeyValuePair<long, GameObject> marker in ownerMarkers)
		{
			if (!contesting.Contains(marker.Key))
			{
				Object.Destroy(marker.Value);
				ended.Add(marker.Key);
			}
		}
		foreach (long marchId in ended)
		{
			ownerMarkers.Remove(marchId);
		}
	}

	public void Reset()
	{
		foreach (Dictionary<long, GameObject> ownerMarkers in markers.Values)
		{
			foreach (GameObject marker in ownerMarkers.Values)
			{
				Object.Destroy(marker);
			}
		}
		markers.Clear();
	}

	private GameObject GetMarkerPrefab(Player owner)
	{
		// Any alignment other than friendly or non-aggression gets the unfriendly marker.
		switch (Player.GetCurrentPlayer().GetAlignmentWith(owner))
		{
			case PlayerAlignmentType.Friendly:
				return resources.contestedTerritoryFriendly;
			case PlayerAlignmentType.NonAggression:
				return resources.contestedTerritoryNAP;
			default:
				return resources.contestedTerritoryUnfriendly;
		}
	}
}
