/*
 * Component exposing an Image and a float field, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicAssetTestScript : MonoBehaviour {

    public Image image;
    public float floatValue;
	
}
