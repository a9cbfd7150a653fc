using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Moves a scroll view to a vertical position at the end of the frame, once the content has been
/// laid out with what was added to it this frame.
/// </summary>
public class ScrollResetRoutine
{
	private readonly ScrollRect scrollRect;
	private readonly float verticalPosition;
	private UnityEngine.Coroutine coroutine;

	public bool IsRunning { get; private set; }

	public ScrollResetRoutine(ScrollRect scrollRect, float verticalPosition)
	{
		this.scrollRect = scrollRect;
		this.verticalPosition = verticalPosition;
	}

	public void Start()
	{
		IsRunning = true;
		coroutine = scrollRect.StartCoroutine(Run());
	}

	public void Stop()
	{
		if (IsRunning)
		{
			IsRunning = false;
			scrollRect.StopCoroutine(coroutine);
		}
	}

	protected virtual void OnComplete()
	{
	}

	private IEnumerator Run()
	{
		yield return UnityUtils.WaitEndOfFrame;
		scrollRect.verticalNormalizedPosition = verticalPosition;
		IsRunning = false;
		OnComplete();
	}
}
