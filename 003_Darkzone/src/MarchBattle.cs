/*
 * Plays a short battle effect at a world position. Each explosion prefab is spawned in turn, half
 * a second apart, with a sound taken from consecutive WorldExplosions entries. Each explosion is
 * destroyed after its animation length, and the whole object after the last one finishes.
 */
using System.Collections;
using UnityEngine;
using MeltaTro.Data;

public class MarchBattle : MonoBehaviour
{
    public GameObject[] explosionPrefabs;
    public AudioSource explosionAudioSource;

    private static float ExplosionInterval = 0.5f;
    private static float ExplosionVolume = 1.0f;

    public void Init(Transform parent, Vector3 position)
    {
        transform.SetParent(parent);
        transform.position = position;

        StartCoroutine(BattleRoutine(position));
    }

    private IEnumerator BattleRoutine(Vector3 position)
    {
        // random sound
        int soundIndex = Random.Range(0, SoundUtils.WorldExplosions.Length - explosionPrefabs.Length - 1);

        for (int i = 0; i < explosionPrefabs.Length; ++i)
        {
            GameObject explosionObject = UnityUtils.InstantiateFromPrefab(explosionPrefabs[i].gameObject, transform);
            explosionObject.transform.position = position;

            SoundManager.instance.PlaySingleSFX(explosionAudioSource, ResourceManager.GetSoundFXResource(SoundUtils.WorldExplosions[soundIndex + i]), ExplosionVolume);

            CombatExplosion explosion = explosionObject.GetComponent<CombatExplosion>();
            AnimatorStateInfo currInfo = explosion.explosionAnimator.GetCurrentAnimatorStateInfo(0);
            // The length of the animator's current state on layer 0 at spawn sets the explosion's
            // lifetime.
            float duration = currInfo.length;

            Destroy(explosionObject, duration);

            yield return new WaitForSeconds(ExplosionInterval);

            if (i == explosionPrefabs.Length - 1)
            {
                // After the last explosion, the routine also waits its full animation length
                // before removing the object.
                yield return new WaitForSeconds(duration);
            }
        }

        Destroy(gameObject);
        yield return null;
    }  
}
