/*
 * Component exposing two public UI Text references: uID and locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TerritoryDebug : MonoBehaviour
{
    public Text uID;
    
    public Text locked;
}
