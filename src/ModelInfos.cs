using UnityEngine;

/// <summary>
/// What a fighter's model brings: its animator, bones, effects, attacks and the nature of its body.
/// </summary>
public class ModelInfos : MonoBehaviour
{
	public Animator Animator;
	public ModelBoneAttacher ModelBoneAttacher;
	public ModelFXAttacher ModelFXAttacher;
	public AttackHolder AttackHolder;
	public BattleSoundManager.Natures Nature;
	/// <summary>
	/// A scene enemy runs its own AI on every player rather than following the master client.
	/// </summary>
	public bool UseLocalAIOnNetwork;
	/// <summary>
	/// The behaviour tree that drives this model's fighter when its AI gives the orders.
	/// </summary>
	public NodeCanvas.BehaviourTrees.BehaviourTreeOwner BVRTree;
}
