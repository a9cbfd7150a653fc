using UnityEngine.UI;

public static class ScrollRectExtensions
{
	/// <summary>
	/// Moves the view to verticalPosition (1 top, 0 bottom) once this frame's content is laid out.
	/// </summary>
	public static ScrollResetRoutine ResetVertical(this ScrollRect scrollRect, float verticalPosition)
	{
		ScrollResetRoutine routine = new ScrollResetRoutine(scrollRect, verticalPosition);
		routine.Start();
		return routine;
	}

	/// <summary>
	/// Stops the routine if there is one; the answer (null) is kept in the caller's field.
	/// </summary>
	public static VisibilityScrollResetRoutine KillScrollRoutine(this VisibilityScrollResetRoutine routine)
	{
		if (routine != null)
		{
			routine.Stop();
		}
		return null;
	}
}
