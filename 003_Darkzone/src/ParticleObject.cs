/*
 * Registers its game object with ParticleController under its type while enabled, and unregisters
 * it when disabled.
 */
using UnityEngine;

public class ParticleObject : MonoBehaviour {
    public ParticleController.ParticleType type;

    private void OnEnable() {
        ParticleController.instance.RegisterParticle(gameObject, type);
    }

    private void OnDisable() {
        ParticleController.instance.UnregisterParticle(gameObject, type);
    }
}
