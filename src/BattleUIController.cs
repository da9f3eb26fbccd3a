using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle screen's controls: the active fighter's skills, the switch to the next fighter, the
/// chain change, the manual/automatic switch that the battle tutorials point at, and the continue
/// shown while the player's deck has fallen. Each goes through the deck's or the input's own checks.
/// </summary>
public class BattleUIController : SimpleSingleton<BattleUIController>
{
	public GameObject InputModeContainer;
	public Button[] SkillButtons = new Button[0];
	public Button SwitchButton;
	public Button ChainChangeButton;
	public Button ContinueButton;

	private static PlayerDeck MyDeck
	{
		get { return SimpleSingleton<PlayerManager>.GetInstance.MyDeck; }
	}

	void Start()
	{
		for (int i = 0; i < SkillButtons.Length; i++)
		{
			int skillIndex = i;
			SkillButtons[i].onClick.AddListener(() => OnTapSkill(skillIndex));
		}
		SwitchButton.onClick.AddListener(() => MyDeck.SwitchToNextPlayer());
		ChainChangeButton.onClick.AddListener(() => MyDeck.DoChainChange());
		InputModeContainer.GetComponent<Button>().onClick.AddListener(OnTapInputMode);
		ContinueButton.onClick.AddListener(OnTapContinue);
	}

	void Update()
	{
		PlayerDeck deck = MyDeck;
		BattleSceneController scene = SimpleSingleton<BattleSceneController>.GetInstance;
		ContinueButton.gameObject.SetActive(deck != null && deck.IsDead && (scene == null || !scene.IsEnding));
	}

	/// <summary>
	/// The skill of that slot, turned toward the target; the skill's order refuses it without SP.
	/// </summary>
	private void OnTapSkill(int skillIndex)
	{
		AEntityContainer player = MyDeck.ActivePlayer;
		EntitySkillController skills = player.Entity.SkillController;
		if (player.Input.Input != null && skillIndex < skills.ActiveSkillList.Count)
		{
			player.Input.Input.DoSkill(skillIndex, skills.ActiveSkillList[skillIndex].SkillData.AnimationID, false);
		}
	}

	private void OnTapInputMode()
	{
		BattleGameManager manager = SimpleSingleton<BattleGameManager>.GetInstance;
		manager.CurrentInputType = manager.CurrentInputType == BattleGameManager.PlayerInputTypes.Manual
			? BattleGameManager.PlayerInputTypes.Auto : BattleGameManager.PlayerInputTypes.Manual;
	}

	/// <summary>
	/// Brings the fallen deck back (the others hear of it from the deck) and takes the lost battle up
	/// again.
	/// </summary>
	private void OnTapContinue()
	{
		MyDeck.Respawn();
		if (SimpleSingleton<BattlePhaseManager>.GetInstance.CurrentState == BattlePhaseManager.States.Lose)
		{
			SimpleSingleton<BattlePhaseManager>.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
		}
	}
}
