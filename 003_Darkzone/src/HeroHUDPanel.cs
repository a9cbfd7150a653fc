/*
 * Panel component whose OnEnable, OnDisable and Init methods have empty bodies.
 */
using UnityEngine;
using MeltaTro.Data;

public class HeroHUDPanel : MonoBehaviour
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
