/*
 * Ties an FSMOwner to the battle phase: its state machine is started when the phase becomes Battle
 * and paused in any other phase. The owner is kept from acting by itself, and phase changes arrive
 * through a subscription made once BattlePhaseManager exists.
 */
using System.Collections;
using UnityEngine;
using NodeCanvas;
using NodeCanvas.StateMachines;
using NodeCanvas.Framework;

public class FSMOwnerHelper : MonoBehaviour
{
	public FSMOwner Target;
	
	void Awake()
	{
		if (Target != null)
		{
			Target.enableAction = GraphOwner.EnableAction.DoNothing;
		}
	}
	
	void OnEnable()
	{
		StartCoroutine(WaitLoading_IE());
    }

	IEnumerator WaitLoading_IE()
	{
		// Polls each frame because the manager may not exist yet; the current phase is then
		// applied at once so the first state is not missed.
		while(!ASingleton<BattlePhaseManager>.HasInstance()) {
			yield return null;
		}

		SimpleSingleton<BattlePhaseManager>.GetInstance.OnChangePhase += GetInstance_OnChangePhase;
        GetInstance_OnChangePhase(SimpleSingleton<BattlePhaseManager>.GetInstance.CurrentState);
    }

	void OnDisable()
	{
		if (ASingleton<BattlePhaseManager>.HasInstance())
		{
			SimpleSingleton<BattlePhaseManager>.GetInstance.OnChangePhase -= GetInstance_OnChangePhase;
		}
	}
	
	void GetInstance_OnChangePhase(BattlePhaseManager.States state)
	{
		if (Target != null)
		{
			if (state == BattlePhaseManager.States.Battle)
			{
				if (!Target.isRunning)
				{
					Target.StartBehaviour();
				}
			}
			else
			{
				if (Target.isRunning && !Target.isPaused)
				{
					Target.PauseBehaviour();
				}
			}
		}
	}
}
