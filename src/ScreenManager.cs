/*
 * Moves FadeLevel from its current value toward 1 or 0 over TransitionDuration seconds in a
 * coroutine that callers can yield.
 */
using System.Collections;
using UnityEngine;

public class ScreenManager : MonoSingleton<ScreenManager>
{
	public float TransitionDuration = 0.25f;

	public bool IsInTransition { get; private set; }

	// 1 while the screen is faded out, 0 once it is shown.
	public float FadeLevel { get; private set; }

	public Coroutine LaunchTransition(bool fadeOut)
	{
		return StartCoroutine(transition_IE(fadeOut));
	}

	IEnumerator transition_IE(bool fadeOut)
	{
		IsInTransition = true;
		float from = FadeLevel;
		float to = fadeOut ? 1f : 0f;
		for (float elapsed = 0f; elapsed < TransitionDuration; elapsed += Time.deltaTime)
		{
			FadeLevel = Mathf.Lerp(from, to, elapsed / TransitionDuration);
			yield return null;
		}
		// The loop ends short of the target, so the exact end value is set here.
		FadeLevel = to;
		IsInTransition = false;
	}
}
