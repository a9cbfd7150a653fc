/*
 * Pans and zooms an orthographic camera over either a city area or an isometric world map from
 * touch, mouse and keyboard input, and keeps the view inside that area's bounds. Each Update
 * handles one- and two-finger touches, then eases the zoom back into the minZoom..maxZoom range
 * once no pinch is active. Panning writes a clamped targetCameraPosition, and SmoothCameraMove
 * eases the transform toward it. Zooming writes targetZoom, and ZoomRoutine eases orthographicSize
 * toward it. The flags moving, zooming, dragging and edgeScrolling are shared by the coroutines
 * and the input handlers, and they decide whether a running coroutine is retargeted or a new one
 * is started. Following a selected object overrides all of this until the selection is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

[DisallowMultipleComponent]
[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour, ICameraController
{
	/// <summary>
	/// Serves as a sentinel meaning "no drag origin". A drag that starts exactly on the world
	/// origin is therefore treated as having no origin.
	/// </summary>
	public static readonly Vector3 zeroVector = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Used both as the tolerance on orthographicSize and as the squared-distance tolerance for
	/// ending a smooth move, so a move ends within about 0.71 world units of its target.
	/// </summary>
	public const float Epsilon = 0.5f;
	
	public delegate void DragChanged(bool dragging);

	public float defaultZoom = 300;
	/// <summary>
	/// Lets pinch and wheel zoom overshoot below minZoom by this many units. HandleElasticZoom
	/// later pulls the size back.
	/// </summary>
	public float zoomElasticRangeMin = 5;
	/// <summary>
	/// Lets zoom overshoot above maxZoom by this many units. For example, with maxZoom 400 the
	/// target can reach 415 before the elastic return.
	/// </summary>
	public float zoomElasticRangeMax = 15;
	public float zoomSmoothing = 8;
	public float mouseZoomSpeed = 10;

	/// <summary>
	/// Scales how far the child AudioListener is pushed along local z between minimum and maximum
	/// zoom.
	/// </summary>
	private float audioListenerRange = 400;
	private float audioListenerBuffer = 0;

	public float touchMovementSpeed = 2;
	public float touchZoomSpeed = 2;

	/// <summary>
	/// Expressed in thousandths of the screen: 15 means a drag starts after the pointer travels
	/// 1.5% of the normalized screen diagonal.
	/// </summary>
	public float movementThreshold = 15;
	public float movementSmoothing = 3;

	public float mouseEdgeScrollPadding = 0.3f;
	public float mouseEdgeScrollNominalVelocity = 500;
	public float mouseEdgeScrollNominalAcceleration = 15;
	public float mouseEdgeScrollNominalDeceleration = 30;
	public float mouseEdgeScrollUpdateIntervalTime = 0.7f;

	
	/// <summary>
	/// These three "Top" values are the nominal edge-scroll settings multiplied by the user's
	/// scroll-speed preference, set in SetMouseScrollSpeed. A top velocity of zero turns edge
	/// scrolling off.
	/// </summary>
	private float mouseEdgeScrollTopVelocity;
	private float mouseEdgeScrollTopAcceleration;
	private float mouseEdgeScrollTopDeceleration;
	/// <summary>
	/// The current edge-scroll speed. It rises and falls by the top acceleration or deceleration
	/// once per frame, not per second.
	/// </summary>
	private float mouseEdgeScrollVelocity;
	/// <summary>
	/// The last pointer position seen while the right button was held. Deceleration keeps scrolling
	/// in this direction after release.
	/// </summary>
	private Vector2 mouseEdgeScrollLastInput;
	private float mouseEdgeScrollNextUpdateTime;

	private readonly float keyboardMovementMin = 2;
	private readonly float keyboardMovementMax = 5;

	/// <summary>
	/// The finger that owns the current touch drag. When a different finger shows up, the drag
	/// origin is reset.
	/// </summary>
	private int touchMovementId;
	
	/// <summary>
	/// Records whether the current press began over UI, so that the press cannot turn into a camera
	/// drag.
	/// </summary>
	private bool mouseDownUI;
	
	private Camera _camera;
	private AudioListener cachedAudioListener;
	private GameObject followSelectionObject;

	/// <summary>
	/// Reused for each UI raycast so a new list isn't allocated per scroll event. It is dropped in
	/// OnDisable.
	/// </summary>
	private List<RaycastResult> raycastResults;
	
	/// <summary>
	/// ZoomRoutine overwrites originalZoom with each frame's size, so each Lerp step starts from
	/// the current size rather than the zoom's starting size.
	/// </summary>
	private float originalZoom;
    private float targetZoom;

    /// <summary>
    /// The screen position where the drag began, used only for the start threshold.
    /// </summary>
    private Vector3 dragOriginInput;
    /// <summary>
    /// The world point under the pointer when the drag began. Each drag step moves the camera so
    /// this point returns under the pointer.
    /// </summary>
    private Vector3 dragOriginWorldSpace;
    private Vector3 lastMousePosition;
    /// <summary>
    /// The clamped position that SmoothCameraMove and keyboard movement work toward. It can differ
    /// from transform.position while the camera is moving.
    /// </summary>
    private Vector3 targetCameraPosition;

	private bool zooming;
	private bool dragging;
	private bool moving;
	private bool edgeScrolling;

	/// <summary>
	/// Only used outside the world-map HUD states. Rect x/y are compared against world x/z of the
	/// viewport corners.
	/// </summary>
	public Rect cityBounds;
	public Vector3 defaultCityView;

	public float minZoom;
	public float maxZoom;

	
	/// <summary>
	/// Corners of the 550x550 world grid converted to non-isometric space. They are built lazily on
	/// the first clamp in a world-map state.
	/// </summary>
	private Vector3[] nonIsoWorldBoundsCached;

	public DragChanged OnDragChanged;

	public Action CameraMoved;
	public Action CameraZoomed;
	public Action CameraStopped;
	public Action ZoomCompleted;

	private bool preventCameraManipulation = false;

	private Coroutine smoothMoveRoutine;
	
	/// <summary>
	/// Applies the stored scroll-speed preference, which defaults to 1.0, so the edge-scroll values
	/// are set before any input is handled.
	/// </summary>
	public void Awake()
	{
		_camera = GetComponent<Camera>();
		cachedAudioListener = _camera.GetComponentInChildren<AudioListener>();

		SetMouseScrollSpeed(PlayerPrefs.GetFloat(SettingsPanel.mouseScrollSpeedPrefKey, 1.0f));
	}

	public void ZoomToDefault()
	{
		// Clearing the zooming flag first stops an easing ZoomRoutine from writing over the size
		// set next.
		StopZoom();
		_camera.orthographicSize = defaultZoom;
	}

	public void MoveToDefaultPosition()
	{
		SetCameraPosition(defaultCityView, true);
	}

	public bool IsCameraLocked()
	{
		return this.preventCameraManipulation;
	}

	/// <summary>
	/// Stops any pinch, drag or smooth move as the lock begins, because Update returns early while
	/// locked and could not finish them.
	/// </summary>
	public void LockCamera()
	{
		this.preventCameraManipulation = true;
		
		StopZoom();
		StopMovement();
	}
	
	private void StopZoom()
	{
		// ZoomRoutine checks this flag every frame and breaks out once it is false.
		if (zooming)
		{
			StopCoroutine(ZoomRoutine());
			zooming = false;
		}
	}
	
	private void StopMovement()
	{
		if (dragging)
		{
			SetDragging(false);
		}
		
		if (smoothMoveRoutine != null)
		{
			StopCoroutine(smoothMoveRoutine);
			smoothMoveRoutine = null;
		}
		moving = false;
	}

	public void UnlockCamera()
	{
		this.preventCameraManipulation = false;
	}

	public void OnEnable()
	{
		this.moving = false;
		this.zooming = false;
		this.dragging = false;
		this.edgeScrolling = false;
	}

	public void OnDisable()
	{
		// Disabling the component always releases the lock, so the camera is never left locked
		// when re-enabled.
		this.preventCameraManipulation = false;
		this.raycastResults = null;
	}

	public void Update()
	{
		UIController uiController = UIController.GetUIController();
		// While the tutorial runs, touch input is ignored entirely, and so is the elastic
		// zoom-back.
		if (uiController != null && uiController.tutorialController != null && uiController.tutorialController.IsTutorialInProgress())
		{
			return;
		}
		
		if (this.preventCameraManipulation)
		{
			return;
		}
		
		HandleTouchMovement();
		HandleElasticZoom();
	}

	/// <summary>
	/// Gives zoom its elastic feel: overshoot allowed by pinch or wheel is undone once input stops.
	/// For example, with maxZoom 400 and size 412, 412 &gt; 400.5, so ZoomRoutine eases back to
	/// 400.
	/// </summary>
	private void HandleElasticZoom()
	{
		if (!zooming)
		{
			// A pinch in progress may leave the size out of range on purpose, so the pull-back
			// waits until fewer than two touches remain.
			if (HasZoomInput())
			{
				return;
			}
				
			if (_camera.orthographicSize > maxZoom + Epsilon)
			{
				originalZoom = _camera.orthographicSize;
				targetZoom = maxZoom;
				zooming = true;
				StartCoroutine(ZoomRoutine());
			}
			else if (_camera.orthographicSize < minZoom - Epsilon)
			{
				originalZoom = _camera.orthographicSize;
				targetZoom = minZoom;
				zooming = true;
				StartCoroutine(ZoomRoutine());
			}
		}
	}

	private bool HasZoomInput()
	{
		return Input.touchCount == 2;
	}

	private void SetDragging(bool dragging)
	{
		// Filters repeated values so OnDragChanged fires only on real transitions.
		if (this.dragging == dragging)
		{
			return;
		}
		
		this.dragging = dragging;
		
		if (OnDragChanged != null)
		{
			OnDragChanged((dragging));
		}
	}

	private void HandleTouchMovement()
	{
		//exit early when no touches
		if (Input.touchCount == 0)
		{
			// Lifting all fingers clears the origin, so the next touch starts a fresh drag instead
			// of continuing from a stale point.
			dragOriginWorldSpace = zeroVector;
			dragOriginInput = zeroVector;

			SetDragging(false);
			return;
		}
		
		//handle touch drag
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			
			//keep track of when the last mouse down occurred
			//determines whether this is a drag or not
			if (touch.phase == TouchPhase.Began)
			{
				// Uses the finger id so the UI hit test applies to this touch rather than the
				// mouse pointer.
				if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
				{
					mouseDownUI = true;
				}
				else
				{
					mouseDownUI = false;
				}
			}
			
			//check if we need to setup a new touch operation
			//or if this input device id has changed
			if (dragOriginWorldSpace == zeroVector || touchMovementId != touch.fingerId)
			{
				//don't try to drag when over a ui component
				if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
				{
					// No origin is recorded, so the check repeats on later frames until the finger
					// moves off UI.
					return;
				}

				//remember which finger was active
				touchMovementId = touch.fingerId;

                dragOriginInput = touch.position;
                dragOriginWorldSpace = _camera.ScreenToWorldPoint(touch.position);
				
				// A new origin only arms the drag. Dragging starts once the threshold below is
				// crossed.
				SetDragging(false);
			}
			else if(dragOriginWorldSpace != zeroVector)
			{
				//handle movement
                Vector3 mouseWorldPosition = _camera.ScreenToWorldPoint(touch.position);

				//until we pass the grab distance threshold, don't start dragging yet
                if (!dragging)
                {
					//prevent dragging from a click that started on ui
					if (mouseDownUI)
					{
						return;
					}
						
					//threshold is in normalized units, distance is in pixels
                    Vector3 distance = dragOriginInput - Input.mousePosition;
	                Vector2 normalizedDistance = new Vector2(distance.x / Screen.width, distance.y / Screen.height);
					
                    //check if we've crossed the threshold, convert the threshold to a normalized screen value
                    float dragDistance = Vector3.Magnitude(normalizedDistance);
                    // With the default of 15 the threshold is 0.015. A 30-pixel horizontal move on
                    // a 1920-wide screen gives 0.0156, which starts the drag.
                    if (dragDistance > (movementThreshold * 0.001f))
                    {
                        SetDragging(true);

                        //in our coordinate system there is an extra layer of isometric transform on top
                        //we temporarily undo the transform here to set our drag offset as we only move in x/z
                        //world space camera, but the world is still isometric
                        Vector3 worldDistance = (dragOriginWorldSpace - mouseWorldPosition) * touchMovementSpeed;
                        // Only this first step is scaled by touchMovementSpeed. Later steps below
                        // use the raw world delta.
                        SetCameraPosition(GetMoveVector(worldDistance.x, worldDistance.z, transform.position), true);
                        lastMousePosition = mouseWorldPosition;
                    }
                }
                else if (dragging && lastMousePosition != mouseWorldPosition)
                {
					//in our coordinate system there is an extra layer of isometric transform on top
                    Vector3 mouseDelta = dragOriginWorldSpace - mouseWorldPosition;

					//determine how far we dragged, threshold is in world units
                    float magnitude = Vector3.Magnitude(mouseDelta);
                    // Ignores sub-unit differences so the camera doesn't jitter on tiny finger
                    // movement.
                    if (magnitude > 1.0f)
                    {
						//in our case the mouse delta doubles as our right vector and our levels are laid out in our normal x-y coordinate system
						//so just reapply it to the current position to do the drag, transforming it for the isometric camera space
                        SetCameraPosition(GetMoveVector(mouseDelta.x, mouseDelta.z, transform.position), true);
                        lastMousePosition = mouseWorldPosition;
                    }
                }
            }
		}
			//handle pinch zoom
		else if (Input.touchCount == 2)
		{
			// Clearing the origin during a pinch makes the remaining finger set a new origin when
			// one finger lifts, so the view doesn't jump.
			dragOriginWorldSpace = zeroVector;
			SetDragging(false);
			
			HandlePinchZoom();
		}
	}

	private void HandlePinchZoom()
	{
		// A panel that blocks input also blocks pinch zoom. The zoom target is left unchanged.
		IActivity activity = ActivityManager.GetActivityManager().GetActivity();
		if (activity != null)
		{
			IPanel panel = activity.GetCurrentPanel();
			if (panel != null && panel.BlockInput())
			{
				return;
			}
		}

		Touch touchZero = Input.GetTouch(0);
		Touch touchOne = Input.GetTouch(1);

		Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

		float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

		// Fingers moving apart make the current distance larger, so the delta is negative and the
		// orthographic size shrinks (zoom in). For example, prev 200 and current 220 gives -20,
		// which times touchZoomSpeed 2 lowers the target by 40.
		float zoomDelta = prevMagnitude - currentMagnitude;
		
		if (!zooming)
		{
			zooming = true;
			originalZoom = _camera.orthographicSize;
			targetZoom = originalZoom;

			targetZoom += zoomDelta * touchZoomSpeed;
			// The first pinch frame starts a ZoomRoutine. Later frames only move targetZoom, and
			// the running routine picks up the change.
			targetZoom = Mathf.Clamp(targetZoom, minZoom - zoomElasticRangeMin, maxZoom + zoomElasticRangeMax);
			
			StartCoroutine(ZoomRoutine());
		}
		else
		{
			targetZoom += zoomDelta * touchZoomSpeed;
			targetZoom = Mathf.Clamp(targetZoom, minZoom - zoomElasticRangeMin, maxZoom + zoomElasticRangeMax);
		}
	}
	
	private void HandleMouseMovement()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (EventSystem.current.IsPointerOverGameObject())
			{
				// A press on UI records that fact and stores no origin, so moving the mouse
				// afterwards cannot pan the camera.
				mouseDownUI = true;
				return;
			}
			
			mouseDownUI = false;
			dragOriginInput = Input.mousePosition;
            dragOriginWorldSpace = _camera.ScreenToWorldPoint(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// Releasing a press that began on UI leaves the drag state alone.
			if (mouseDownUI)
			{
				return;
			}
			
			dragOriginInput = zeroVector;
            dragOriginWorldSpace = zeroVector;
			
			SetDragging(false);
		}
        else if(dragOriginWorldSpace != zeroVector)
        {
            //handle movement
            Vector3 mouseWorldPosition = _camera.ScreenToWorldPoint(Input.mousePosition);

			//until we pass the grab distance threshold, don't start dragging yet
            if (!dragging)
            {
				//threshold is in normalized units, distance is in pixels
                Vector3 distance = dragOriginInput - Input.mousePosition;
	            Vector2 normalizedDistance = new Vector2(distance.x / Screen.width, distance.y / Screen.height);

				//check if we've crossed the threshold, convert the threshold to a normalized screen value
                float dragDistance = Vector3.Magnitude(normalizedDistance);
                if (dragDistance > (movementThreshold * 0.001f))
                {
                    SetDragging(true);
                    
					// Starting a mouse drag cancels any zoom in progress, so the clamp in
					// ZoomRoutine doesn't fight the pan.
					StopZoom();
                    
                    //in our coordinate system there is an extra layer of isometric transform on top
                    //we temporarily undo the transform here to set our drag offset as we only move in x/z
					//world space camera, but the world is still isometric
					Vector3 worldDistance = dragOriginWorldSpace - mouseWorldPosition;
					SetCameraPosition(GetMoveVector(worldDistance.x, worldDistance.z, transform.position), true);
					lastMousePosition = mouseWorldPosition;
				}
            }
            else if (dragging && lastMousePosition != mouseWorldPosition)
            {
                //in our coordinate system there is an extra layer of isometric transform on top
                Vector3 mouseDelta = dragOriginWorldSpace - mouseWorldPosition;

                //determine how far we dragged, threshold is in world units
                float magnitude = Vector3.Magnitude(mouseDelta);
                if (magnitude > 1.0f)
                {
                    //in our case the mouse delta doubles as our right vector and our levels are laid out in our normal x-y coordinate system
                    //so just reapply it to the current position to do the drag, transforming it for the isometric camera space
                    SetCameraPosition(GetMoveVector(mouseDelta.x, mouseDelta.z, transform.position), true);
                    lastMousePosition = mouseWorldPosition;
                }
            }
        }
		else
		{
			// Edge scrolling is only considered when no left-button drag origin is held.
			HandleMouseEdgeScroll();
		}
	}

	private void HandleMouseEdgeScroll()
	{
		if (mouseEdgeScrollTopVelocity <= 0)
		{
			return;
		}

		//activate edge scrolling
		bool scrollingRequested = false;
		if (Input.GetMouseButton(1))
		{
			// With padding 0.3 each edge band is 30% of the screen. On a 1920-wide screen, x above
			// 1344 or below 576 requests a scroll.
			float leftBorder = mouseEdgeScrollPadding * Screen.width;
			float rightBorder = mouseEdgeScrollPadding * Screen.width;
			float topBorder = mouseEdgeScrollPadding * Screen.height;
			float bottomBorder = mouseEdgeScrollPadding * Screen.height;

			scrollingRequested = (
				Input.mousePosition.x > Screen.width - rightBorder ||
				Input.mousePosition.x < leftBorder ||
				Input.mousePosition.y > Screen.height - topBorder ||
				Input.mousePosition.y < bottomBorder
			);

			mouseEdgeScrollLastInput = Input.mousePosition;
		}

		//update the velocity
		if (!scrollingRequested)
		{
			// Without a request, the speed falls by the top deceleration each frame until it
			// clamps to zero.
			if (mouseEdgeScrollVelocity > 0)
			{
				mouseEdgeScrollVelocity -= mouseEdgeScrollTopDeceleration;
				mouseEdgeScrollVelocity = Mathf.Clamp(mouseEdgeScrollVelocity, 0, mouseEdgeScrollTopVelocity);
			}
		}
		else
		{
			edgeScrolling = true;
			if (mouseEdgeScrollVelocity < mouseEdgeScrollTopVelocity)
			{
				mouseEdgeScrollVelocity += mouseEdgeScrollTopAcceleration;
				mouseEdgeScrollVelocity = Mathf.Clamp(mouseEdgeScrollVelocity, 0, mouseEdgeScrollTopVelocity);
			}
		}

		//if we're in an edge scrolling state, then update our position
		if (mouseEdgeScrollVelocity > 0)
		{
			Vector3 movement = Vector3.zero;

			float halfXPosition = Screen.width * 0.5f;
			// Direction and strength come from how far the last pointer position is from screen
			// center, from -1 to 1 on each axis. Screen y is used as world z in the move.
			float percentX = Mathf.Clamp((mouseEdgeScrollLastInput.x - halfXPosition) / halfXPosition, -1.0f, 1.0f);
			movement.x = mouseEdgeScrollVelocity * Time.deltaTime * percentX;

			float halfYPosition = Screen.height * 0.5f;
			float percentY = Mathf.Clamp((mouseEdgeScrollLastInput.y - halfYPosition) / halfYPosition, -1.0f, 1.0f);
			movement.y = mouseEdgeScrollVelocity * Time.deltaTime * percentY;

			Vector3 worldDistance = movement;
			// Snaps instead of easing, because the speed is already smoothed and a new movement
			// vector is computed every frame.
			SnapCameraPosition(GetMoveVector(worldDistance.x, worldDistance.y, transform.position));

			if (Time.time > mouseEdgeScrollNextUpdateTime)
			{
				// While edge scrolling continues, OnDragChanged(false) is sent at most once per
				// update interval (0.7 s by default).
				mouseEdgeScrollNextUpdateTime = Time.time + mouseEdgeScrollUpdateIntervalTime;
				
				if (OnDragChanged != null)
				{
					OnDragChanged(false);
				}
			}
		}
		else if (edgeScrolling)
		{
			if (OnDragChanged != null)
			{
				OnDragChanged(false);
			}

			edgeScrolling = false;
		}
	}
	
	public void ApplyKeyboardMovement(Vector3 movementVector)
	{
		float normalizedZoom = GetZoomLevel();
		// The step grows from 2 at minZoom to 5 at maxZoom. Lerp clamps t, so overshoot zoom uses
		// the end values.
		float lerpedMovement = Mathf.Lerp(keyboardMovementMin, keyboardMovementMax, normalizedZoom);
      
		// Builds on the pending target rather than the current position, so repeated presses add
		// up while a smooth move is running.
		SetCameraPosition(targetCameraPosition + movementVector * lerpedMovement, true);
	}

	/// <summary>
	/// Moves at once and drops any followed object. Since targetCameraPosition equals the new
	/// position, a smooth move still running has nothing left to travel.
	/// </summary>
	public void SnapCameraPosition(Vector3 targetPosition)
	{
		if (HasFollowSelection())
		{
			ClearFollowSelection();
		}
		
		StopCoroutine(SmoothCameraMove());
		
		StopZoom();

		targetCameraPosition = ClampToViewport(targetPosition.x, targetPosition.z);
		transform.position = new Vector3(targetCameraPosition.x, transform.position.y, targetCameraPosition.z);
		SetAudioListenerZoom();
	}

	/// <summary>
	/// Sets the position of the camera. Only the x and z coordinates of the target are used.
	/// </summary>
	public void SetCameraPosition(Vector3 targetPosition)
	{
		// Never clears a follow selection. While something is followed this call does nothing.
		SetCameraPosition(targetPosition, false);
	}
	
	private void SetCameraPosition(Vector3 targetPosition, bool clearFollowSelection)
	{
		// Internal callers pass true so input takes over from following. The public overload
		// leaves following in control.
		if (HasFollowSelection())
		{
			if (clearFollowSelection)
			{
				ClearFollowSelection();
			}
			else
			{
				return;
			}
		}
		
		targetCameraPosition = ClampToViewport(targetPosition.x, targetPosition.z);
		
		// When a move is already running, only the target changes. SmoothCameraMove reads
		// targetCameraPosition every frame and heads for the new value.
		if (!moving)
		{
			StopCoroutine(SmoothCameraMove());
			StopZoom();
			smoothMoveRoutine = StartCoroutine(SmoothCameraMove());
		}

		SetAudioListenerZoom();
	}

	/// <summary>
	/// Eases the camera by a fraction of the remaining distance each frame. With movementSmoothing
	/// 3 at 60 fps that is 5%, so the motion slows on approach. When the squared distance reaches
	/// 0.5 or less, the camera snaps to the target and CameraStopped fires. When the start is
	/// already that close, moving never becomes true.
	/// </summary>
	protected IEnumerator SmoothCameraMove()
	{
		if (followSelectionObject != null)
		{
			yield break;
		}

		float sqrRemainingDistance =
			Mathf.Pow(transform.position.x - targetCameraPosition.x, 2) +
			Mathf.Pow(transform.position.z - targetCameraPosition.z, 2);
		while (sqrRemainingDistance > Epsilon)
		{
			moving = true;

			//we always assume the y axis is safe to ignore, since we're set 
			//at a fixed y location relative to the worldspace in our cameras configuration
			float targetx = Mathf.Lerp(transform.position.x, targetCameraPosition.x, movementSmoothing * Time.deltaTime);
			float targetz = Mathf.Lerp(transform.position.z, targetCameraPosition.z, movementSmoothing * Time.deltaTime);

			transform.position = new Vector3(targetx, transform.position.y, targetz);

			sqrRemainingDistance =
				Mathf.Pow(transform.position.x - targetCameraPosition.x, 2) +
				Mathf.Pow(transform.position.z - targetCameraPosition.z, 2);

			if (CameraMoved != null)
			{
				CameraMoved();
			}

			yield return null;
		}

		transform.position = new Vector3(targetCameraPosition.x, transform.position.y, targetCameraPosition.z);

		moving = false;

		if (CameraStopped != null)
		{
			CameraStopped();
		}
	}

	private void ClampToViewport()
	{
		transform.position = ClampToViewport(transform.position.x, transform.position.z);
		// Used during zoom: a change in size changes the visible extent, so the position is
		// clamped again and the target is synced to stop a later move from undoing the clamp.
		targetCameraPosition = transform.position;
	}
	
	/// <summary>
	/// Returns the requested x/z adjusted so the view stays in bounds. viewOffset is the planned
	/// shift, current minus requested, so bounds are tested against where the view would be after
	/// the move.
	/// </summary>
	private Vector3 ClampToViewport(float x, float z)
	{
		Vector3 currentPos = transform.position;
		
		Vector2 viewOffset = new Vector2(currentPos.x - x, currentPos.z - z);
		
		HudState hudState = HudStateManager.GetHudState();
		if (hudState == HudState.World || hudState == HudState.NuclearWorldView || hudState == HudState.RegionView)
		{
			if (nonIsoWorldBoundsCached == null)
			{
				InitWorldBounds();
			}
			
			//determine which worldspace points we are curr looking at
			Vector3 lookAtPos = _camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
			lookAtPos -= new Vector3(viewOffset.x, 0, viewOffset.y);
			
			//grab our worldspace bounds used for extremine cases
			float boundsWorldSpaceMinX = GetMinimum(nonIsoWorldBoundsCached[0].x, nonIsoWorldBoundsCached[1].x, nonIsoWorldBoundsCached[2].x, nonIsoWorldBoundsCached[3].x);
			float boundsWorldSpaceMinY = GetMinimum(nonIsoWorldBoundsCached[0].z, nonIsoWorldBoundsCached[1].z, nonIsoWorldBoundsCached[2].z, nonIsoWorldBoundsCached[3].z);
			float boundsWorldSpaceMaxX = GetMaximum(nonIsoWorldBoundsCached[0].x, nonIsoWorldBoundsCached[1].x, nonIsoWorldBoundsCached[2].x, nonIsoWorldBoundsCached[3].x);
			float boundsWorldSpaceMaxY = GetMaximum(nonIsoWorldBoundsCached[0].z, nonIsoWorldBoundsCached[1].z, nonIsoWorldBoundsCached[2].z, nonIsoWorldBoundsCached[3].z);
			
			//convert the lookat position, since world extremines are in isometric space, we need to translate down to xyz space
			Vector3 lookAtPosXY = TranslateToNormalVector(lookAtPos.x, lookAtPos.z);
			
			//store our position in xyz coordinate space
			Vector2 newLookatPosXY = new Vector2(lookAtPosXY.x, lookAtPosXY.z);
			
			bool bounded = false;
			
			//check if we attempted to look outside the bounds, if so, stop at the extreme
			//along that point we exceeded
			if (lookAtPosXY.x <= boundsWorldSpaceMinX)
			{
				newLookatPosXY.x = boundsWorldSpaceMinX;
				bounded = true;
			}
			else if (lookAtPosXY.x >= boundsWorldSpaceMaxX)
			{
				newLookatPosXY.x = boundsWorldSpaceMaxX;
				bounded = true;
			}
			if (lookAtPosXY.z <= boundsWorldSpaceMinY)
			{
				newLookatPosXY.y = boundsWorldSpaceMinY;
				bounded = true;
			}
			else if (lookAtPosXY.z >= boundsWorldSpaceMaxY)
			{
				newLookatPosXY.y = boundsWorldSpaceMaxY;
				bounded = true;
			}
			
			//if we hit an extreme, bounce back to the new position
			if (bounded)
			{
				Vector3 newLookatWorldPosXY = TranslateToIsoVector(newLookatPosXY.x, newLookatPosXY.y);
				
				// In world-map states the returned x/z is the clamped look-at point, converted
				// back to isometric space.
				x = newLookatWorldPosXY.x;
				z = newLookatWorldPosXY.z;
			}
		}
		else
		{
			Vector3 bottomLeft = _camera.ViewportToWorldPoint(new Vector3(0, 0, 1));
			Vector3 upperRight = _camera.ViewportToWorldPoint(new Vector3(1, 1, 1));

			if (bottomLeft.x - viewOffset.x <= cityBounds.x)
			{
				// Shifts the camera so the left viewport edge lands on the bound. For example,
				// with bottomLeft.x 12, bound 10 and current x 100, x becomes 98. Left is tested
				// before right, so a view wider than the bounds pins to the left edge.
				x = currentPos.x + (cityBounds.x - bottomLeft.x);
			}
			else if (upperRight.x - viewOffset.x >= cityBounds.xMax)
			{
				x = currentPos.x + (cityBounds.xMax - upperRight.x);
			}

			if (bottomLeft.z - viewOffset.y <= cityBounds.y)
			{
				z = currentPos.z + (cityBounds.y - bottomLeft.z);
			}
			else if (upperRight.z - viewOffset.y >= cityBounds.yMax)
			{
				z = currentPos.z + (cityBounds.yMax - upperRight.z);
			}
		}

		return new Vector3(x, currentPos.y, z);
	}

	public void OnDrawGizmosSelected()
	{
		WorldMapController worldMapController = WorldMapController.Get();
		if (worldMapController != null && worldMapController.IsActive())
		{
			Gizmos.color = new Color(1, 1, 0, 0.75F);
			//bottom left
			Gizmos.DrawLine(GetWorldVector(0, 0), GetWorldVector(550, 0));

			//bottom right
			Gizmos.DrawLine(GetWorldVector(550, 0), GetWorldVector(550, 550));

			//top right
			Gizmos.DrawLine(GetWorldVector(550, 550), GetWorldVector(0, 550));

			//top left
			Gizmos.DrawLine(GetWorldVector(0, 550), GetWorldVector(0, 0));
		}
	}

	private float GetMinimum(float a, float b, float c, float d)
	{
		return Mathf.Min(a, b, c, d);
	}

	private float GetMaximum(float a, float b, float c, float d)
	{
		return Mathf.Max(a, b, c, d);
	}

	private void InitWorldBounds()
	{
		nonIsoWorldBoundsCached = new Vector3[4];
		
		// With the builder at the origin, the corners map to (0,0), (27500,0), (27500,27500) and
		// (0,27500) in non-isometric space.
		int worldWidth = 550;
		int worldHeight = 550;
		
		nonIsoWorldBoundsCached[0] = TranslateToNormalVector(GetWorldVector(0, 0));
		nonIsoWorldBoundsCached[1] = TranslateToNormalVector(GetWorldVector(worldWidth, 0));
		nonIsoWorldBoundsCached[2] = TranslateToNormalVector(GetWorldVector(worldWidth, worldHeight));
		nonIsoWorldBoundsCached[3] = TranslateToNormalVector(GetWorldVector(0, worldHeight));
	}
	
	private Vector3 TranslateToNormalVector(Vector3 vector)
	{
		return TranslateToNormalVector(vector.x, vector.z);
	}
	
	/// <summary>
	/// The exact inverse of TranslateToIsoVector. For example, iso (100, 50) gives z = 100, x1 =
	/// 100, z1 = 0, and TranslateToIsoVector(100, 0) returns (100, 0, 50).
	/// </summary>
	private Vector3 TranslateToNormalVector(float x, float z)
	{
		z *= 2;

		float x1 = (x + z) * 0.5f;
		float z1 = z - x1;

		return new Vector3(x1, 0, z1);
	}

	private Vector3 TranslateToIsoVector(float x, float z)
	{
		return new Vector3(x - z, 0, (z + x) * 0.5f);
	}

	private Vector3 GetWorldVector(int x, int z)
	{
		WorldMapController worldMapController = WorldMapController.Get();

		float halfWidth = 50;
		float halfHeight = halfWidth / 2;

		// Each grid step in x moves +50 in world x and +25 in world z. Each step in z moves -50 in
		// x and +25 in z, giving the 2:1 diamond layout. For example, (550, 0) gives (27500, 0,
		// 13750) plus the builder offset.
		return new Vector3((x - z) * halfWidth, 0, (z + x) * halfHeight) + worldMapController.builder.transform.position;
	}

	public RealmVectorStruct GetTile(float worldX, float worldZ)
	{
		var worldMapController = WorldMapController.Get();

		//normalize the position
		float x = worldX / worldMapController.builder.tileWidth;
		float z = worldZ / worldMapController.builder.tileHeight;

		//figure out our quadrant
		int isoPositionX = 0;
		int isoPositionZ = 0;
		// Rotates tile-normalized coordinates into grid axes. For example, with tileWidth 100 and
		// tileHeight 50, world (150, 125) gives x 1.5 and z 2.5, which yields iso (2, 0.5) and
		// tile (2, 0).
		float isoWorldX = (z + x) * 0.5f;
		float isoWorldZ = -(x - z) * 0.5f;

		isoPositionX = Mathf.FloorToInt(isoWorldX);
		isoPositionZ = Mathf.FloorToInt(isoWorldZ);

		return new RealmVectorStruct(isoPositionX, isoPositionZ);
	}

	private Vector3 GetMoveVector(float deltaX, float deltaZ, Vector3 originalVector)
	{
		float xPos = originalVector.x + deltaX;
		float yPos = originalVector.y;
		float zPos = originalVector.z + deltaZ;

		return new Vector3(xPos, yPos, zPos);
	}

	private float GetZoomLevel()
	{
		// Returns minZoom itself when the range is empty, which avoids dividing by zero.
		if (minZoom == maxZoom)
		{
			return minZoom;
		}
		
		// Ranges from 0 at minZoom to 1 at maxZoom. Elastic overshoot gives values below 0 or
		// above 1.
		return (_camera.orthographicSize - minZoom) / (maxZoom - minZoom);
	}

	/// <summary>
	/// Eases orthographicSize toward targetZoom, such as 8 × 1/60 ≈ 0.133 of the gap per frame. It
	/// never sets the size to targetZoom exactly, so it ends within 0.5. For example, going from
	/// 412 toward 400, the first frame gives about 410.4. Each frame the listener and particles are
	/// updated and the position is clamped again, because the visible area has changed.
	/// </summary>
	private IEnumerator ZoomRoutine()
	{
		while (Math.Abs(_camera.orthographicSize - targetZoom) > Epsilon)
		{
			if (!zooming)
			{
				break;
			}
				
			// The clamp keeps the step from overshooting the target when a frame takes a long
			// time.
			float speed = Mathf.Clamp(zoomSmoothing * Time.deltaTime, 0, 1);
			float zoom = Mathf.Lerp(originalZoom, targetZoom, speed);

			_camera.orthographicSize = zoom;
			SetAudioListenerZoom();
			SetParticleZoom();
			originalZoom = zoom;

			ClampToViewport();

			if (CameraZoomed != null)
			{
				CameraZoomed();
			}

			yield return null;
		}

		zooming = false;

		if (ZoomCompleted != null)
		{
			ZoomCompleted();
		}
	}

	private void SetAudioListenerZoom()
	{
		if (cachedAudioListener == null || cachedAudioListener.enabled == false)
		{
			return;
		}
		
		float defaultZoomOffset = audioListenerRange - defaultCityView.y;
		// Simplifies to defaultCityView.y - zoomLevel × audioListenerRange - audioListenerBuffer.
		// For example, with y 300 at zoom level 0.5 the offset is 300 - 200 = 100.
		float depthOffset = audioListenerRange - (GetZoomLevel() * audioListenerRange) - defaultZoomOffset - audioListenerBuffer;
		cachedAudioListener.transform.localPosition = new Vector3(0, 0, depthOffset);
	}

	private void SetParticleZoom()
	{
		// Passes originalZoom, which ZoomRoutine has just set to the new size.
		ParticleController.instance.OnCameraZoom(originalZoom);
	}

	private void HandleMouseZoom()
	{
		float scrollAxis = Input.GetAxisRaw("Mouse ScrollWheel");
		// Approximately filters frames with no wheel movement, so no raycast or zoom work is done
		// on those frames.
		if (Mathf.Approximately(scrollAxis, 0f))
		{
			return;
		}

		IActivity activity = ActivityManager.GetActivityManager().GetActivity();
		if (activity != null)
		{
			IPanel panel = activity.GetCurrentPanel();
			if (panel != null && panel.BlockInput())
			{
				return;
			}
		}

		UIController uiController = UIController.GetUIController();
		if (uiController != null && uiController.mainHudPanel != null)
		{
			PointerEventData pointerEvent = new PointerEventData(EventSystem.current);
			pointerEvent.position = Input.mousePosition;

			if (raycastResults == null)
			{
				raycastResults = new List<RaycastResult>();
			}

			// A wheel over any ScrollRect or VisibilityScrollRect is left to scroll that list
			// instead of zooming.
			EventSystem.current.RaycastAll(pointerEvent, raycastResults);

			int raycastCount = raycastResults.Count;
			for (int index = 0; index < raycastCount; ++index)
			{
				RaycastResult result = raycastResults[index];
				
				GameObject hitObject = result.gameObject;
				if (hitObject != null)
				{
					if (hitObject.GetComponent<ScrollRect>() != null || hitObject.GetComponent<VisibilityScrollRect>() != null)
					{
						return;
					}
				}
			}
		}

		// Scrolling up gives a positive axis value and a negative delta, which means a smaller
		// orthographic size and a zoom in.
		float zoomDelta = scrollAxis * -mouseZoomSpeed;
		
		if (!zooming)
		{
			zooming = true;
			originalZoom = _camera.orthographicSize;
			targetZoom = originalZoom;
			AdjustZoom(zoomDelta);
			StartCoroutine(ZoomRoutine());
		}
		else
		{
			AdjustZoom(zoomDelta);
		}
	}

	private void AdjustZoom(float value)
	{
		const float normalizedScrollWheelMinBound = 8;
		const float normalizedScrollWheelMaxBound = 16;

		float normalizedZoom = GetZoomLevel();
		// The wheel step grows from 8 at minZoom to 16 at maxZoom. For example, an axis of 0.1
		// with mouseZoomSpeed 10 at level 0.5 moves the target by -1 × 12 = -12.
		float lerpedScrollWheelMove = Mathf.Lerp(normalizedScrollWheelMinBound, normalizedScrollWheelMaxBound, normalizedZoom);

		targetZoom += value * lerpedScrollWheelMove;
		targetZoom = Mathf.Clamp(targetZoom, minZoom - zoomElasticRangeMin, maxZoom + zoomElasticRangeMax);
	}

	public void SetFollowSelection(GameObject gameObject)
	{
		// Setting null ends a running FollowSelectionRoutine, because its loop checks
		// HasFollowSelection every frame.
		followSelectionObject = gameObject;
		
		StopCoroutine(FollowSelectionRoutine());
		if (followSelectionObject != null)
		{
			StartCoroutine(FollowSelectionRoutine());
		}
	}

	public void ClearFollowSelection()
	{
		SetFollowSelection(null);
	}

	public bool HasFollowSelection()
	{
		return (followSelectionObject != null);
	}

	public GameObject GetFollowSelectionObject()
	{
		return followSelectionObject;
	}

	private IEnumerator FollowSelectionRoutine()
	{
		// Cancels drags and smooth moves first, so they don't pull against the follow.
		StopMovement();

		while (HasFollowSelection())
		{
			// The view is clamped each frame, so following an object near an edge keeps the view
			// inside bounds rather than centering on the object.
			targetCameraPosition = ClampToViewport(followSelectionObject.transform.position.x, followSelectionObject.transform.position.z);
			transform.position = new Vector3(targetCameraPosition.x, transform.position.y, targetCameraPosition.z);

			if (CameraMoved != null)
			{
				CameraMoved();
			}

			yield return null;
		}
	}

	public bool IsDragging()
	{
		return this.dragging;
	}
	
	public bool IsZooming()
	{
		return this.zooming;
	}

	public bool IsMoving()
	{
		return this.moving;
	}

	public bool IsManipulatingCamera()
	{
		// Edge scrolling counts as manipulation even though it doesn't set dragging or moving.
		return this.dragging || this.zooming || this.moving || this.edgeScrolling;
	}

	public Camera GetCamera()
	{
		return _camera;
	}

	public float GetMouseScrollSpeed()
	{
		// Returns the scaled top velocity, not the multiplier passed to SetMouseScrollSpeed. For
		// example, a multiplier of 2 reads back as 1000 with the default nominal velocity.
		return this.mouseEdgeScrollTopVelocity;
	}

	public void SetMouseScrollSpeed(float value)
	{
		// A multiplier of zero sets the top velocity to zero, which turns edge scrolling off.
		this.mouseEdgeScrollTopVelocity = this.mouseEdgeScrollNominalVelocity * value;
		this.mouseEdgeScrollTopAcceleration = this.mouseEdgeScrollNominalAcceleration * value;
		this.mouseEdgeScrollTopDeceleration = this.mouseEdgeScrollNominalDeceleration * value;
	}
}
