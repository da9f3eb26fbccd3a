/*
 * Drives a debug screen where a battle map, a player deck and a support deck are picked from three
 * selection panels, shown one at a time. Awake maps each State to its panel, creates all panels
 * and shows only the first, and Start clears the overriders' stored lists. Until Go is tapped, the
 * Go button is enabled each frame only while every panel reports its condition met. Go fades out
 * and destroys the UI, launches the deck and scene through the overriders, then removes this
 * scene's camera once another camera exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Models;

public class DebugMapTestManager : MonoBehaviour {
    public enum State
	{
		BattleSceneSelection = 0,
		PlayerDeckSelection = 1,
		SupportDeckSelection = 2,
		MAX = 3,
	}

	[SerializeField] ADebugMapTestSelection battleMapSelection;
	[SerializeField] ADebugMapTestSelection playerDeckSelection;
	[SerializeField] ADebugMapTestSelection supportDeckSelection;
	[Space (10), SerializeField] Canvas				canvas;
	[SerializeField] Camera				sceneCamera;
	[SerializeField] EventSystem		eventSystem;
    [Space(10), SerializeField] Button GoButton;
	[Space(10), SerializeField] BattleMapOverrider battleMapOverrider;
	[SerializeField] PlayerDeckOverrider playerDeckOverrider;
	
	State currentState;
	ADebugMapTestSelection currentSelection;
	
	/// <summary>
	/// Filled in Awake; Create, Initialize and AbleToGo all loop over these entries, so a new panel
	/// must be added here as well as to State.
	/// </summary>
	Dictionary<State, ADebugMapTestSelection> selections;

	/// <summary>
	/// Set in Start and cleared by OnTap_Go, so the Go button stops being refreshed once the
	/// transition begins.
	/// </summary>
	bool update;

    /// <summary>
    /// Panels must be mapped before Create and Initialize loop over them.
    /// </summary>
    void Awake() {
		SetSelection();
		Create();
		Initialize();
	}

	void Start() {
		battleMapOverrider.BattleMapNames.Clear();
		playerDeckOverrider.DeckEntries.Clear();
		playerDeckOverrider.SupportDeckEntries.Clear();
        update = true;
    }

	void Update() {
        if (update) {
            bool canGo = AbleToGo();
            SetGoButton(canGo);
        }
    }

	void SetSelection()
	{
        selections = new Dictionary<State, ADebugMapTestSelection>();
        selections.Add(State.BattleSceneSelection, battleMapSelection);
        selections.Add(State.PlayerDeckSelection, playerDeckSelection);
		selections.Add(State.SupportDeckSelection, supportDeckSelection);
    }

    void Create() {
		foreach (KeyValuePair<State, ADebugMapTestSelection> pair in selections)
		{
			pair.Value.Create();
		}
    }

    void Initialize() {
		currentSelection = battleMapSelection;
		currentState = State.BattleSceneSelection;
		foreach (KeyValuePair<State, ADebugMapTestSelection> pair in selections)
		{
			bool active = pair.Key == currentState;
			pair.Value.SetActive(active);
		}
	}

	/// <summary>
	/// Stops at the first panel whose condition fails; an empty map would allow Go.
	/// </summary>
	bool AbleToGo() {
		var result = true;
		foreach (KeyValuePair<State, ADebugMapTestSelection> selection in selections)
		{
        	if (!selection.Value.IsSatisfyCondition()) {
				result = false;
				break;
			}
		}
		return result;
	}
#region Events

	public void OnTap_Go() {
        update = false;
        StartCoroutine(Go_IE());
    }

	public void OnTap_Back() {
		ResetSceneController.ResetGame();
	}

	IEnumerator Go_IE() {
		var localTime = 0f;
		{
			var directionTime = 0.5f;
		 	{
				CanvasGroup canvasGroup = canvas.GetComponent<CanvasGroup>();
				canvasGroup.interactable = false;
				while (localTime < directionTime) {
					// Clamping keeps alpha from going below zero on the last frame; with 0.5 s the
					// canvas fades from 1 to 0 over about half a second.
					localTime = Mathf.Clamp(localTime + Time.deltaTime, 0, directionTime);
					canvasGroup.alpha = 1f - (localTime / directionTime);
					yield return null;
				}
			}
		}

		Destroy (canvas.gameObject);
		Destroy (eventSystem.gameObject);

		playerDeckOverrider.LaunchDeck();
		battleMapOverrider.LaunchScene();

		// Polls each frame until more than one camera is active, then destroys this scene's
		// camera.
		while(true) {
			if (Camera.allCamerasCount > 1) {
				Destroy (sceneCamera.gameObject);
				break;
			}
			yield return null;
		}
    }

	public void OnTap_ChangeSelection()
	{
		int iState = (int) currentState;
		// Cycles through the three panels: from SupportDeckSelection (2), (2 + 1) % 3 gives 0,
		// back to BattleSceneSelection.
		iState = (iState + 1) % (int) State.MAX;
		currentState = (State) iState;

		if (currentSelection != null)
		{
			currentSelection.SetActive(false);
		}		
		currentSelection = selections[currentState];
		currentSelection.SetActive(true);
	}

	void setDifficulty(MasterData_Quest.Difficulties difficulty) {
		battleMapOverrider.Difficulty = difficulty;
	}

	/// <summary>
	/// Toggle handlers act only when their toggle turns on, so turning one off leaves the
	/// difficulty as it was.
	/// </summary>
	public void OnTap_Easy(bool enabled) {
		if (enabled) {
			setDifficulty(MasterData_Quest.Difficulties.Normal);
		}
	}

	public void OnTap_Normal(bool enabled) {
		if (enabled) {
			setDifficulty(MasterData_Quest.Difficulties.Normal);
		}
	}

	public void OnTap_Hard(bool enabled) {
		if (enabled) {
			setDifficulty(MasterData_Quest.Difficulties.Hard);
		}
	}

#endregion

    void SetGoButton(bool active) {
        GoButton.enabled = active;
        // A disabled button is drawn at half alpha while keeping its colour.
        float alpha = (active == false) ? 0.5f : 1.0f;
        Color color = GoButton.GetComponent<Image>().color;
        GoButton.GetComponent<Image>().color = new Color(color.r, color.g, color.b, alpha);
    }
}
