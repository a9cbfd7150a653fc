using System;

/// <summary>
/// A VisibilityScrollRect's reset; Callback runs when the position has been set.
/// </summary>
public class VisibilityScrollResetRoutine : ScrollResetRoutine
{
	public Action Callback;

	public VisibilityScrollResetRoutine(VisibilityScrollRect scrollRect, float verticalPosition) : base(scrollRect, verticalPosition)
	{
	}

	protected override void OnComplete()
	{
		if (Callback != null)
		{
			Callback();
		}
	}
}
