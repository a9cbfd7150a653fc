/*
 * Unity component whose OnEnable, OnDisable and Init methods have empty bodies.
 */
using UnityEngine;

public class VipHUDPanel : MonoBehaviour
{
    public void OnEnable()
    {

    }
	public void OnDisable()
	{
		
	}

    public void Init()
    {
    }
}
