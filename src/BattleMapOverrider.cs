using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Models;

/// <summary>
/// Launches the battle scene beside the debug scene, to be played on the chosen maps at the chosen
/// difficulty instead of a quest's map group; the battle finds this object in the debug scene.
/// </summary>
public class BattleMapOverrider : MonoBehaviour
{
	public const string BattleSceneName = "BattleScene";

	public List<string> BattleMapNames = new List<string>();
	public MasterData_Quest.Difficulties Difficulty = MasterData_Quest.Difficulties.Normal;

	public void LaunchScene()
	{
		Debug.Log("Test battle on maps " + string.Join(", ", BattleMapNames.ToArray()) + " (" + Difficulty + ")");
		SceneManager.LoadScene(BattleSceneName, LoadSceneMode.Additive);
	}
}
