using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The fade that covers a switch between views: FadeIn covers the screen, FadeOut uncovers it,
/// and each raises SwitchCompleted when its fade ends. The HUD state manager keeps currentState.
/// </summary>
public class ScreenSwitch : MonoBehaviour
{
	public CanvasGroup fadeGroup;
	public float fadeTime = 0.3f;
	public ScreenSwitchState currentState;

	public event Action SwitchCompleted;

	public void FadeIn()
	{
		Fade(1f);
	}

	public void FadeOut()
	{
		Fade(0f);
	}

	private void Fade(float alpha)
	{
		fadeGroup.blocksRaycasts = alpha > 0f;
		fadeGroup.DOFade(alpha, fadeTime).OnComplete(() =>
		{
			if (SwitchCompleted != null)
			{
				SwitchCompleted();
			}
		});
	}
}
