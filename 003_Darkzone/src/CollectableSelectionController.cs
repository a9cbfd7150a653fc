using UnityEngine;

/// <summary>
/// The game scene's controller of the city's collectables (GameScene.collectableSelectionController).
/// </summary>
public class CollectableSelectionController : MonoBehaviour
{
}
