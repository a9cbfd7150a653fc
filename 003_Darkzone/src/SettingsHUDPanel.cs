/*
 * Panel component whose OnEnable, OnDisable and Init bodies are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsHUDPanel : MonoBehaviour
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
