/*
 * Shows or hides registered particle effects as the city camera zooms, using three height bands.
 * One instance is kept per scene. Awake builds a group for each band from the camera's starting
 * orthographic size. Other scripts register and unregister effect objects by band, and
 * OnCameraZoom passes the new zoom so each group stops or plays when the zoom crosses its
 * threshold. If isEnabled is false at Awake, no groups are built and each public method returns at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour {

    public enum ParticleType {
        Low,
        Medium,
        High
    }

    public static ParticleController instance = null;

    public Camera cityCamera;

    private ParticleGroup lowParticles;
    private ParticleGroup mediumParticles;
    private ParticleGroup highParticles;

    public bool isEnabled = true;

    private void Awake() {
        // A second controller destroys its own GameObject and returns before building groups, so
        // the first stays in instance.
        if (instance == null)
            instance = this;
        else if (instance != this) {
            Destroy(gameObject);
            return;
        }

        if (!isEnabled)     // If not enabled, skip
            return;

        // Thresholds are compared with orthographic size; a starting size of 150 leaves Low hidden
        // (150 > 130) while Medium and High start visible.
        lowParticles = new ParticleGroup(130f, cityCamera.orthographicSize);
        mediumParticles = new ParticleGroup(170f, cityCamera.orthographicSize);
        highParticles = new ParticleGroup(210f, cityCamera.orthographicSize);
    }

    public void RegisterParticle(GameObject particleObject, ParticleType type) {
        if (!isEnabled)     // If not enabled, skip
            return;

        switch (type) {
            case ParticleType.Low:
                lowParticles.Add(particleObject);
                break;
            case ParticleType.Medium:
                mediumParticles.Add(particleObject);
                break;
            case ParticleType.High:
                highParticles.Add(particleObject);
                break;
        }
    }

    public void UnregisterParticle(GameObject particleObject, ParticleType type) {
        if (!isEnabled)     // If not enabled, skip
            return;

        switch (type) {
            case ParticleType.Low:
                lowParticles.Remove(particleObject);
                break;
            case ParticleType.Medium:
                mediumParticles.Remove(particleObject);
                break;
            case ParticleType.High:
                highParticles.Remove(particleObject);
                break;
        }
    }

    public void OnCameraZoom(float zoomLevel) {
        if (!isEnabled)     // If not enabled, skip
            return;

        lowParticles.OnUpdate(zoomLevel);
        mediumParticles.OnUpdate(zoomLevel);
        highParticles.OnUpdate(zoomLevel);
    }

    private class ParticleGroup {
        private float maxHeight;
        private bool isHidden;

        private List<ParticleSystem> particles = new List<ParticleSystem>();

        /// <summary>
        /// maxHeight is the largest zoom at which the group plays; isHidden holds the current state
        /// so OnUpdate acts only on crossings.
        /// </summary>
        public ParticleGroup(float maxHeight, float defaultHeight) {
            this.maxHeight = maxHeight;
            isHidden = (defaultHeight > maxHeight);
        }

        public void Add(GameObject particleObject) {
            // Every active ParticleSystem on the object and its children is tracked, so one
            // registration can cover several effects.
            ParticleSystem[] childParticles = particleObject.transform.GetComponentsInChildren<ParticleSystem>();
            particles.AddRange(childParticles);

            // Systems added while hidden are stopped and cleared at once, so nothing shows until
            // the zoom returns under the threshold.
            if(isHidden) {
                for(int i = 0; i < childParticles.Length; ++i) {
                    childParticles[i].Stop();
                    childParticles[i].Clear();
                }
            }
        }

        /// <summary>
        /// The children are looked up again, so removal finds only the systems the object still
        /// has.
        /// </summary>
        public void Remove(GameObject particleObject) {
            ParticleSystem[] childParticles = particleObject.transform.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < childParticles.Length; ++i) {
                particles.Remove(childParticles[i]);
            }
        }

        public void OnUpdate(float zoomLevel) {
            // Only a crossing acts: zooming from 140 to 120 plays a 130 group, and a further zoom
            // to 100 does nothing.
            if (zoomLevel <= maxHeight && isHidden) {
                isHidden = false;
                int count = particles.Count;
                for (int i = 0; i < count; ++i) {
                    ParticleSystem particle = particles[i];
                    particle.Play();
                }
            } else if (zoomLevel > maxHeight && !isHidden) {
                isHidden = true;
                int count = particles.Count;
                for (int i = 0; i < count; ++i) {
                    ParticleSystem particle = particles[i];
                    particle.Stop();
                }
            }
        }
    }
}
