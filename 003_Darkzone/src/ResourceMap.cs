/*
 * Maps integer ids to registered resources. The dictionary is created in the constructor, so lists
 * can Add before this map's own Awake runs.
 */
using System.Collections.Generic;

public class ResourceMap : AbstractResourceMap { 
	private Dictionary<int, IResource> resources;
	
	public ResourceMap() : base() {
		this.resources = new Dictionary<int, IResource>();
	}

	public override int Count() {
		return resources.Count;
	}

	public IResource GetResource(int id) {
		IResource resource = null;
		// An unknown id gives null.
		resources.TryGetValue(id, out resource);

		return resource;
	}

	public void Add(int id, IResource resource) {
		// A repeated id makes Add throw.
		resources.Add(id, resource);
	}
}
