/*
 * Defines the contract for rally list entries: Init binds a rally and its overview panel, and
 * GetRally returns that rally.
 */
using UnityEngine;

public abstract class AbstractComponentPanelRally : MonoBehaviour {
    public abstract Rally GetRally();
    public abstract void Init(Rally rally, RalliesOverviewPanel parentPanel);
}
