/*
 * Lets a public, parameterless method destroy this component's own game object.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {
	
	public void DestroyGameObject ()
	{
		Destroy (gameObject);
	}
	
}
