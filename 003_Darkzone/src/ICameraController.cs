/*
 * Queries for camera dragging, zooming, moving and manipulation state.
 */
using BelsaNex.ClientUnity;
using MeltaTro.Data;

public interface ICameraController
{
    bool IsDragging();
    bool IsZooming();
    bool IsMoving();
    bool IsManipulatingCamera();
}
