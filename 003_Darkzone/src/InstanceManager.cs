/*
 * Builds the client's data caches in a fixed order and exposes each through a property. Caches
 * passed to AddCache go into one list, which Init and Clear walk in insertion order. When the mold
 * manager raises MoldsUpdatedEvent, every listed cache is cleared and then initialised again.
 * WorldMapCache is created without AddCache, so that reload does not touch it.
 */
using System;

using System.Collections.Generic;

using MeltaTro.Data;

using UnityEngine;

using BelsaNex.ClientUnity.Core;

using BelsaNex.ClientUnity.Data;

using BelsaNex.ClientUnity.Data.WorldMap;

public class InstanceManager : IInstanceManager
{
	private List<IDataCache> caches;

	public InstanceManager (MoldManager moldManager)
	{
		this.caches = new List<IDataCache>();
        moldManager.MoldsUpdatedEvent += OnMoldsReloaded;

        StructureCache = AddCache<StructureCache>(new StructureCache ());
		LocationCache = AddCache<LocationCache>(new LocationCache ());
		ResearchCache = AddCache<GameInstanceCache<Research, ResearchMold>>(new GameInstanceCache<Research, ResearchMold> ());
		PlayerDataCache = AddCache<PlayerDataCache>(new PlayerDataCache ());
		AllianceDataCache = AddCache<AllianceDataCache>(new AllianceDataCache ());
		UnitCache = AddCache<UnitCache>(new UnitCache ());
		Shop = AddCache<Shop>(new Shop ());
		WorldMapCache = new WorldMapCache ();
	}

	public StructureCache StructureCache { get; set; }
	
	public LocationCache LocationCache { get; set; }
	
	public PlayerDataCache PlayerDataCache { get; set; }

	public AllianceDataCache AllianceDataCache { get; set; }

	public UnitCache UnitCache { get; set; }

	public Shop Shop { get; set; }
	
	public GameInstanceCache<Research, ResearchMold> ResearchCache { get; set; }
	
	public WorldMapCache WorldMapCache { get; set; }

	public T AddCache<T> (T cache) where T : IDataCache {		
		this.caches.Add (cache);
		return cache;
	}
	
	private void OnMoldsReloaded (object sender, EventArgs e)
	{
		// Clear runs over the whole list before Init starts, so no cache is initialised while
		// another still holds its old contents.
		Clear ();
		Init ();
	}

	public void Init ()
	{
		// The count is read once, so a cache added during this loop is not initialised until the
		// next call.
		for (int i = this.caches.Count, j = 0; j < i; j++) {
			IDataCache cache = this.caches [j];

			cache.Init ();				
		}
	}

	public void Clear ()
	{
		for (int i = this.caches.Count, j = 0; j < i; j++) {
			IDataCache cache = this.caches [j];
			
			cache.Clear ();				
		}
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, so a caller that changes it changes what Init and
	/// Clear visit.
	/// </summary>
	public List<IDataCache> GetCaches () 
	{
		return this.caches;
	}
}
