using System;
using UnityEngine;

/// <summary>
/// Puts the fighter's model under it: the prefab registered for the model id, else the fighter's
/// default model, else a bare placeholder.
/// </summary>
public class EntityModelLoader : MonoBehaviour
{
	public const string ModelPathFormat = "Models/Model_{0}";

	public GameObject DefaultModel;

	public bool IsLoaded { get; private set; }
	public ModelInfos ModelInfos { get; private set; }
	public GameObject LoadedModel { get; private set; }

	private event Action<ModelInfos> onModelLoaded;

	/// <summary>
	/// Called at once when the model is already there, and again for each model loaded later.
	/// </summary>
	public void AddModelLoadedEvent(Action<ModelInfos> onLoaded)
	{
		onModelLoaded += onLoaded;
		if (IsLoaded)
		{
			onLoaded(ModelInfos);
		}
	}

	public void RemoveModelLoadedEvent(Action<ModelInfos> onLoaded)
	{
		onModelLoaded -= onLoaded;
	}

	public void LoadModel(int modelId)
	{
		if (LoadedModel != null)
		{
			Destroy(LoadedModel);
		}
		GameObject prefab = Resources.Load<GameObject>(string.Format(ModelPathFormat, modelId));
		if (prefab == null)
		{
			prefab = DefaultModel;
		}
		if (prefab != null)
		{
			LoadedModel = Instantiate(prefab, transform);
		}
		else
		{
			LoadedModel = new GameObject("Model_" + modelId, typeof(Animator), typeof(AnimatorEventDispatcher), typeof(ModelInfos));
			LoadedModel.transform.SetParent(transform, false);
		}
		LoadedModel.transform.localPosition = Vector3.zero;
		LoadedModel.transform.localRotation = Quaternion.identity;
		ModelInfos = LoadedModel.GetComponent<ModelInfos>();
		if (ModelInfos == null)
		{
			ModelInfos = LoadedModel.AddComponent<ModelInfos>();
		}
		if (ModelInfos.Animator == null)
		{
			ModelInfos.Animator = LoadedModel.GetComponentInChildren<Animator>(true);
		}
		IsLoaded = true;
		if (onModelLoaded != null)
		{
			onModelLoaded(ModelInfos);
		}
	}
}
