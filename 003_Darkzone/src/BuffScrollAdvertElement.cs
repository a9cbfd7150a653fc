/*
 * Hooks the watch button to its click handler when the component wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffScrollAdvertElement : MonoBehaviour
{
    public Button watchButton;

    private void Awake()
    {
        watchButton.onClick.AddListener(OnWatchVideoClick);
    }

    void OnWatchVideoClick()
    {
    }

    void AfterVideo()
    {
    }
}
