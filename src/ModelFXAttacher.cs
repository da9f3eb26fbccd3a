using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The effects that belong to a model (its charge aura), set on the model and played
/// by id.
/// </summary>
public class ModelFXAttacher : MonoBehaviour
{
	public enum FXIds
	{
		Charge
	}

	[Serializable]
	public class ModelFX
	{
		public FXIds Id;
		public AFXController FX;
	}

	public List<ModelFX> FXs = new List<ModelFX>();

	public void PlayFX(FXIds fxId)
	{
		ModelFX modelFX = FXs.Find(x => x.Id == fxId);
		if (modelFX != null && modelFX.FX != null)
		{
			modelFX.FX.Play();
		}
	}
}
