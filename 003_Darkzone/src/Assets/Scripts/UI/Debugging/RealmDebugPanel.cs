/*
 * Debug overlay for the world map that lists which realm grids the camera covers. It follows
 * HudStateManager so that camera move and zoom events are handled only while the HUD is in the
 * World state. Each such event recomputes two lists: UpdateCameraBounds fills visibleCoordinates
 * from the camera's corner tiles widened vertically by a radius, and DetermineExpectedGrids fills
 * expectedCoordinates from a square of tiles around the screen centre. Both methods turn the
 * ground-plane corners from GetCameraRect into tiles relative to the map builder's position and
 * ask the viewed realm's RealmCache for visible grids.
 */
using System;
using System.Text;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Debugging
{
    public class RealmDebugPanel : WindowPanel
    {
        public Text visibleCoordinates;
        public Text expectedCoordinates;
        public Text pooledObjects;

        public RealmDebugPanel()
        {
        }

        public void Awake()
        {
            // Both coordinate lists stay empty until the first camera move or zoom.
            visibleCoordinates.text = null;
            expectedCoordinates.text = null;
        }

        public void Close()
        {
            // Destroying the GameObject runs OnDestroy, which removes the event handlers.
            Destroy(gameObject);
        }

        public void Start()
        {
            HudStateManager stateManager = HudStateManager.Get();
            if (stateManager != null)
            {
                stateManager.OnStateChanged += OnHudStateChanged;
                // If the panel starts outside the World state, the camera events are hooked later
                // by OnHudStateChanged.
                if (stateManager.State == HudState.World)
                {
                    CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
                    cameraController.CameraMoved += OnCameraMoved;
                    cameraController.CameraZoomed += OnCameraZoomed;
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            HudStateManager stateManager = HudStateManager.Get();
            if (stateManager != null)
            {
                stateManager.OnStateChanged -= OnHudStateChanged;
            }

            // Removing a handler that was never added does nothing for C# events, so this runs the
            // same whichever HUD state was last seen.
            CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
            if (cameraController != null)
            {
                cameraController.CameraMoved -= OnCameraMoved;
                cameraController.CameraZoomed -= OnCameraZoomed;
            }
        }

        private void OnHudStateChanged(HudState currentState)
        {
            // Entering World attaches the camera handlers; any other state detaches them, so the
            // lists stop updating off the map.
            if (currentState == HudState.World)
            {
                CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
                cameraController.CameraMoved += OnCameraMoved;
                cameraController.CameraZoomed += OnCameraZoomed;
            }
            else
            {
                CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
                cameraController.CameraMoved -= OnCameraMoved;
                cameraController.CameraZoomed -= OnCameraZoomed;
            }
        }

        /// <summary>
        /// Moving and zooming both change the covered area, so both handlers recompute both lists.
        /// </summary>
        private void OnCameraMoved()
        {
            UpdateCameraBounds();
            DetermineExpectedGrids();
        }

        private void OnCameraZoomed()
        {
            UpdateCameraBounds();
            DetermineExpectedGrids();
        }

        private void DetermineExpectedGrids()
        {
            WorldMapController controller = WorldMapController.Get();
            Rect cameraRect = GetCameraRect();

            // Tile lookups take positions relative to the map builder, so its world position is
            // subtracted from each corner; the rect's y and height carry world z values.
            Vector3 mapOffset = controller.builder.transform.position;
            RealmVectorStruct topLeft = controller.selectionController.GetTile(cameraRect.x - mapOffset.x, cameraRect.y - mapOffset.z);
            // cameraRect.width and height hold the far corner's x and z, not a size (see
            // GetCameraRect).
            RealmVectorStruct botRight = controller.selectionController.GetTile(cameraRect.width - mapOffset.x, cameraRect.height - mapOffset.z);

            // Calculate the radius.
            int radius = (int)System.Math.Ceiling(System.Math.Sqrt((float)(topLeft.x - botRight.x) * (topLeft.x - botRight.x) + (float)(topLeft.y - botRight.y) * (topLeft.y - botRight.y)));

            // Grab the center of the screen.
            CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
            // The screen centre is taken at viewport depth 0.5 and shifted by the builder
            // position, like the corners.
            Vector3 centerPos = cameraController.GetCamera().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f)) - controller.builder.transform.position;
            RealmVectorStruct centerTile = controller.selectionController.GetTile(centerPos.x, centerPos.z);

            // radius is the corner-to-corner tile distance rounded up: corners (2, 3) and (5, 7)
            // give sqrt(9 + 16) = 5, so a centre tile of (10, 10) gives a query square from (5, 5)
            // to (15, 15).
            RealmVectorStruct tileBegin = new RealmVectorStruct(centerTile.x - radius, centerTile.y - radius);
            RealmVectorStruct tileEnd = new RealmVectorStruct(centerTile.x + radius, centerTile.y + radius);

            // Find the realm.
            RealmCache realmCache = RealmController.Get().GetRealmCache(controller.worldMapView.GetViewingRealm());
            // Only the grids the cache reports for the square are listed; an empty result leaves
            // the text empty.
            RealmVectorStruct[] results = realmCache.GetVisibleGrids(tileBegin, tileEnd);

            StringBuilder coordinateBuilder = new StringBuilder();
            foreach (RealmVectorStruct tile in results)
            {
                // A newline goes only between entries, giving one "(x, y)" per line with no
                // trailing break.
                if (coordinateBuilder.Length > 0)
                {
                    coordinateBuilder.Append("\n");
                }
                coordinateBuilder.Append("(" + tile.x + ", " + tile.y + ")");
            }

            expectedCoordinates.text = coordinateBuilder.ToString();
        }

        private void AddGridIfNotDuplicate(List<RealmVectorStruct> gridsVisible, RealmVectorStruct tile)
        {
            // Converts the tile to its grid and appends that grid unless one with equal x and y is
            // already listed, using a linear scan per call.
            RealmVectorStruct grid = RealmController.Get().GetGrid(tile.x, tile.y);
            foreach (RealmVectorStruct vect in gridsVisible)
            {
                if (vect.x == grid.x && vect.y == grid.y)
                {
                    return;
                }
            }

            gridsVisible.Add(grid);
        }

        private void UpdateCameraBounds()
        {
            WorldMapController controller = WorldMapController.Get();
            Rect cameraRect = GetCameraRect();

            Vector3 mapOffset = controller.builder.transform.position;
            RealmVectorStruct topLeft = controller.selectionController.GetTile(cameraRect.x - mapOffset.x, cameraRect.y - mapOffset.z);
            RealmVectorStruct botRight = controller.selectionController.GetTile(cameraRect.width - mapOffset.x, cameraRect.height - mapOffset.z);

            // Calculate the radius.
            int radius = (int)Math.Ceiling(Math.Sqrt((float)(topLeft.x - botRight.x) * (topLeft.x - botRight.x) + (float)(topLeft.y - botRight.y) * (topLeft.y - botRight.y)));

            int offset = radius;
            // The corners are pushed apart only on the y axis, by a (0, radius) vector; x stays at
            // the camera's edge tiles.
            RealmVectorStruct offsetRadius = new RealmVectorStruct(0, offset);
            topLeft -= offsetRadius;
            botRight += offsetRadius;

            // Set the info.
            RealmVectorStruct controllerTopLeft = topLeft;
            RealmVectorStruct controllerBotRight = botRight;

            RealmCache realmCache = RealmController.Get().GetRealmCache(controller.worldMapView.GetViewingRealm());
            // These widened corners, not the centred square of DetermineExpectedGrids, are what
            // fill visibleCoordinates.
            RealmVectorStruct[] results = realmCache.GetVisibleGrids(controllerTopLeft, controllerBotRight);

            StringBuilder coordinateBuilder = new StringBuilder();
            foreach (RealmVectorStruct tile in results)
            {
                if (coordinateBuilder.Length > 0)
                {
                    coordinateBuilder.Append("\n");
                }
                coordinateBuilder.Append("(" + tile.x + ", " + tile.y + ")");
            }

            visibleCoordinates.text = coordinateBuilder.ToString();

            List<WorldMapObjectPool> pools = controller.GetWorldMapObjectPools();
            // The object count is refreshed on the same camera events.
            pooledObjects.text = "World Objects: " + GetPoolObjectCount(pools);
        }

        private int GetPoolObjectCount(List<WorldMapObjectPool> pools)
        {
            // Sums NumObjects over every pool; an empty list gives 0.
            int count = 0;
            foreach (WorldMapObjectPool pool in pools)
            {
                count += pool.NumObjects();
            }
            return count;
        }

        private Rect GetCameraRect()
        {
            CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
            if (cameraController == null)
            {
                // Without a camera controller or camera, an all-zero rect is returned, so tile
                // lookups start from the negated map offset.
                return new Rect(0.0f, 0.0f, 0.0f, 0.0f);
            }

            Camera camera = cameraController.GetCamera();
            if (camera == null)
            {
                return new Rect(0.0f, 0.0f, 0.0f, 0.0f);
            }

            // Viewport corners (0, 0) and (1, 1) are projected at distance 1 from the camera, and
            // only their x and z are kept, treating the map as the XZ plane.
            Vector3 topLeft = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 1));
            Vector3 botRight = camera.ViewportToWorldPoint(new Vector3(1, 1, 1));

            // Rect's x and y receive the first corner, while its width and height fields carry the
            // second corner's x and z as coordinates rather than sizes.
            return new Rect(topLeft.x, topLeft.z, botRight.x, botRight.z);
        }

        public void OnRealmChunksUnloadButtonPress()
        {
            WorldMapController controller = WorldMapController.Get();
            controller.builder.ResetChunks();
        }

        public void OnExpireRealmCacheButtonPress()
        {
            WorldMapController controller = WorldMapController.Get();
            RealmCache cache = RealmController.Get().GetRealmCache(controller.worldMapView.GetViewingRealm());
            // Only the cache of the realm currently being viewed is expired, with false as the
            // argument.
            cache.Expire(false);
        }

        public void OnWorldUpdatesToggle()
        {
            WorldMapController controller = WorldMapController.Get();
            // Flips world updates based on the controller's current flag.
            if (controller.IsWorldUpdatesEnabled())
            {
                controller.DisableWorldUpdates();
            }
            else
            {
                controller.EnableWorldUpdates();
            }
        }

        public override bool BlockInput()
        {
            // Answers WindowPanel's BlockInput query with false, the opposite of
            // ProfilePanelDebug.
            return false;
        }
    }
}
