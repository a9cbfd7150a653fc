using UnityEngine;

/// <summary>
/// The hero window's equipment area.
/// </summary>
public class HeroEquipmentPanel : MonoBehaviour
{
}
