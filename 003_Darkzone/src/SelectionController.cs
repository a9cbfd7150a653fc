/*
 * Turns pointer input on a camera's GameObject into press and release callbacks that subclasses
 * implement. Each frame, Update calls HandleSelection, which by default reads the first touch. A
 * press that starts over UI, or while an activity is open, does not begin a selection. The shared
 * select flag decides whether a later release is reported. Drag changes from a CameraController
 * clear that flag, so a camera drag cancels the pending selection.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using BelsaNex.ClientUnity.Activity;

public abstract class SelectionController : MonoBehaviour
{
    // ----------------- Components -----------------
    protected Camera selectionCamera;
    /// <summary>
    /// Looked up on the camera's GameObject; the drag subscription works only when it is the
    /// concrete CameraController.
    /// </summary>
    protected ICameraController cameraController;
    // ----------------- Public Members -----------------
    
    public static readonly string FireButton = "Fire1";
    // ----------------- Protected Members -----------------
    protected bool select = false;
    // ----------------- Private Members -----------------

    private bool disposed = false;

    #region ----------- Base Class Methods -----------

    public void Awake ()
    {
        selectionCamera = GetComponent<Camera> ();
		cameraController = selectionCamera.GetComponent<ICameraController> ();
    }

    public virtual void OnEnable ()
	{
        // The cast yields null for other ICameraController implementations, and then drag events
        // are not observed.
        CameraController cc = cameraController as CameraController;
        if(cc != null) cc.OnDragChanged += OnDragChanged;
	}

	public virtual void OnDisable ()
	{
        CameraController cc = cameraController as CameraController;
        if(cc != null) cc.OnDragChanged -= OnDragChanged;
    }

    protected virtual void OnDragChanged (bool dragging)
	{
		// A drag that ends leaves select false, so its release is not treated as a selection.
		if(dragging) select = false;
    }

    public void Update ()
    {
        HandleSelection ();
    }

    #endregion ----------- Base Class Methods -----------

    #region ----------- Instance Methods -----------

    protected virtual void HandleSelection ()
    {
        HandleTouchSelection ();
    }

    protected virtual void HandleMouseSelection ()
    {
        if (Input.GetButtonDown (FireButton)) //On Click
        {
            select = !IsMouseOverUI ();

            // A press outside UI while an activity is open only closes that activity, unless a
            // tutorial is running, and starts no selection.
            if (select && ActivityManager.HasActivity ()) {
                select = false;

                UIController controller = UIController.GetUIController ();

                // A missing UI controller or tutorial controller counts as no tutorial, so the
                // activity is closed.
                if (controller == null || controller.tutorialController == null || !controller.tutorialController.IsTutorialInProgress ()) {
                    ActivityManager.Close (false);
                }
            }

            if (!select)
                return;

            OnFireButtonDown ();
        } else if (select && Input.GetButtonUp (FireButton)) //On Release
        {
            // Releasing over UI reports nothing, and select stays true until the next press.
            if (IsMouseOverUI ())
                return;

            OnFireButtonUp ();
        }
    }

    protected virtual void HandleTouchSelection ()
    {
        if (Input.touchCount == 0)
            return;

        // Only the first touch is read; other fingers are ignored.
        var touch = Input.GetTouch (0);

        if (touch.phase == TouchPhase.Began) {
            select = !IsTouchOverUI (touch.fingerId);

            if (select && ActivityManager.HasActivity ()) {
                select = false;

                UIController controller = UIController.GetUIController ();

                if (controller == null || controller.tutorialController == null || !controller.tutorialController.IsTutorialInProgress ()) {
                    ActivityManager.Close (false);
                }
            }

            if (!select)
                return;

            OnFireButtonDown ();
        } else if (select && touch.phase == TouchPhase.Ended) {
            if (IsTouchOverUI (touch.fingerId))
                return;

            OnFireButtonUp ();
        }
    }

    protected bool IsTouchOverUI (int touchId)
    {
        return EventSystem.current.IsPointerOverGameObject (touchId);
    }

    protected bool IsMouseOverUI ()
    {
        return EventSystem.current.IsPointerOverGameObject ();
    }

    protected Vector3 GetInputPosition ()
    {
        // Touch position takes precedence whenever any touch is active; the cast to Vector3 gives
        // z = 0.
        bool notMouse = Input.touchCount > 0;
        return notMouse ? (Vector3)Input.GetTouch (0).position : Input.mousePosition;
    }

    protected abstract void OnFireButtonDown ();

    protected abstract void OnFireButtonUp ();

    #region Dispose

    public void Dispose ()
    {
        Dispose (true);
        GC.SuppressFinalize (this);
    }

    ~SelectionController ()
    {
        Dispose (false);
    }

    protected virtual void Dispose (bool disposing)
    {
        // Repeated Dispose calls return here without side effects.
        if (disposed) {
            return;
        }
        // The finalizer passes false, so OnDispose runs only from an explicit Dispose.
        if (disposing) {
            OnDispose ();
        }

        disposed = true;
    }

    protected virtual void OnDispose ()
    {
        
    }
    #endregion

    #endregion
    #region ----------- Accessors -----------

    public Camera GetSelectionCamera ()
    {
        return selectionCamera;
    }

    public ICameraController GetCameraController ()
    {
        return cameraController;
    }

    #endregion
}
