/*
 * Base for resource collections that register themselves with a parent ResourceManager in Awake,
 * when one exists.
 */
using UnityEngine;

public abstract class AbstractResourceMap : MonoBehaviour {
	public string resourceName;

	public abstract int Count();

	public virtual void Awake() {
		ResourceManager manager = GetComponentInParent<ResourceManager>();
		if (manager != null) {
			manager.Add(this);
		}
	}
}
