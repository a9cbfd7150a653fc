/*
 * Base for scenes that carry an inspector-assigned UI canvas and resource manager; GetCanvas, the
 * BasicScene override, returns the same canvas as GetUiCanvas.
 */
using BelsaNex.ClientUnity.Scene;
using UnityEngine;

namespace MeltaTro.Scene {
    public abstract class AbstractScene : BasicScene {

        public Canvas uiCanvas;
        public ResourceManager resourceManager;

        protected AbstractScene() {
        }

        public ResourceManager GetResourceManager() {
            return resourceManager;
        }

        public Canvas GetUiCanvas() {
            return uiCanvas;
        }

        public override Canvas GetCanvas() {
            return uiCanvas;
        }
    }
}
