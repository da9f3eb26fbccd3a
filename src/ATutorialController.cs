using System.Collections;
using UnityEngine;

/// <summary>
/// One part of the tutorial, living in the scene where it plays; it starts when the tutorial
/// reaches its step.
/// </summary>
public abstract class ATutorialController : MonoBehaviour
{
	protected abstract bool ShouldStartTutorial();

	protected abstract IEnumerator DoTutorial_IE();

	public void TryStartProcess()
	{
		if (this.ShouldStartTutorial())
		{
			this.StartCoroutine(this.DoTutorial_IE());
		}
	}
}
