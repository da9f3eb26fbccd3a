using UnityEngine;

/// <summary>
/// An effect played at a place for Duration seconds (0: until stopped), then put back in its pool by
/// deactivating it.
/// </summary>
public abstract class AFXController : MonoBehaviour
{
	public float Duration = 1f;

	private float endTime;

	public void Play()
	{
		gameObject.SetActive(true);
		endTime = Duration > 0f ? Time.time + Duration : float.PositiveInfinity;
	}

	/// <summary>
	/// Plays at a place; detached effects stay where they were launched even if their parent moves.
	/// </summary>
	public void Play(Vector3 position, Vector3 forward, bool detach)
	{
		if (detach)
		{
			transform.SetParent(null, true);
		}
		transform.position = position;
		if (forward != Vector3.zero)
		{
			transform.forward = forward;
		}
		Play();
	}

	public void Stop()
	{
		Stop(true);
	}

	/// <summary>
	/// Without fading the effect is cut at once; otherwise it ends after a last short moment.
	/// </summary>
	public void Stop(bool fade)
	{
		if (fade && gameObject.activeInHierarchy)
		{
			endTime = Mathf.Min(endTime, Time.time + 0.2f);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void Update()
	{
		if (Time.time >= endTime)
		{
			gameObject.SetActive(false);
		}
	}
}
