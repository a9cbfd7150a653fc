/*
 * Starts the attached AudioSource at a random point in its clip.
 */
using UnityEngine;

public class AudioClipOffset : MonoBehaviour
{
    void Start()
    {
        var audioSource = GetComponent<AudioSource>();
        audioSource.time = Random.value * audioSource.clip.length;
    }
}
