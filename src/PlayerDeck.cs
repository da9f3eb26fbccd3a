/*
 * Manages one player's team of characters, of which one is active at a time: it takes input and is
 * shown, while the rest get no input and are hidden or asleep. AddEntity builds the Players list,
 * and each character's unspawn event is routed to OnPlayerDeath. That handler forces a switch to a
 * living teammate, or marks the whole deck dead. Switches and respawns started on the owning
 * client are sent to other clients over Photon RPCs. The receiving methods call the same local
 * code, and the send is skipped there because the view is not owned. Voice lines for a switch play
 * as a two-step exchange, with the second line delayed by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDeck : MonoBehaviour
{
	public event Action<AEntityContainer> OnSwitchActiveEntity;
	public event Action<PlayerDeck> OnDeckRespawn;
	public event Action<PlayerDeck> OnDeckDeath;
	public AEntityContainer ActivePlayer { get; private set; }
	public int ActivePlayerIndex { get; private set; }
	public EntityContainer_Input.InputTypes InputType { get; private set; }

	[HideInInspector]
	public List<AEntityContainer> OtherPlayers = new List<AEntityContainer>();
	[HideInInspector]
	public List<AEntityContainer> Players = new List<AEntityContainer>();

	public bool IsDead { get; private set; }

	public PhotonPlayer PhotonPlayer { get; private set; }
	public PhotonView PhotonView { get; private set; }

	public Models.PlayerInfoModel PlayerInfoModel { get; private set; }

	private EntityController ActivePlayerController;
	private EntityController NextPlayerController;
	private bool IsCanPlayVoice = true;

	private bool isInChainChange = false;

	private void Awake()
	{
		PhotonView = GetComponent<PhotonView>();

		InputType = EntityContainer_Input.InputTypes.None;
	}

	/// <summary>
	/// Each entry in playerViewIDs goes to the character at the same index in Players. Missing or
	/// negative entries leave that character's ownership unchanged, so with three players and ids
	/// {5, -1}, only Players[0] is assigned.
	/// </summary>
	public void SetOwner(PhotonPlayer photonPlayer, int viewID, int[] playerViewIDs)
	{
		PhotonPlayer = photonPlayer;
		PhotonView.viewID = viewID;

		for (int i = 0; i < Players.Count; i++)
		{
			if (playerViewIDs.Length > i
			&& playerViewIDs[i] >= 0)
				Players[i].SetOwner(PhotonPlayer, playerViewIDs[i]);
		}
	}

	public void SetOwnerModel(Models.PlayerInfoModel ownerInfoModel)
	{
		PlayerInfoModel = ownerInfoModel;
	}
	
	public bool IsValid()
	{
		return Players.Exists(x => x.IsValid());
	}

	public bool HasAnyAlivePlayer()
	{
		return Players.Exists(x => !x.Entity.DeathController.IsDead);
	}

	public void SetAsInputType(EntityContainer_Input.InputTypes inputType)
	{
		InputType = inputType;

		if (ActivePlayer != null)
			ActivePlayer.Input.SetAsInputType(InputType);
	}

	/// <summary>
	/// The RPC is sent before the local respawn. When a remote client runs this through
	/// NET_ReceiveRespawn, PhotonView.isMine is false, so it does not send the respawn back. Every
	/// character respawns, but only the active one gets input back.
	/// </summary>
	public void Respawn()
	{
		NET_SendRespawn();

		for (int i = 0; i < Players.Count; i++)
		{
			Players[i].Respawn();

			if (Players[i] == ActivePlayer)
				Players[i].Input.SetAsInputType(InputType);
			else
				Players[i].Input.SetAsNone();
		}

		IsDead = false;

		if (OnDeckRespawn != null)
			OnDeckRespawn(this);
	}
	
	/// <summary>
	/// Switching to the entity that is already active does nothing and raises no event, so
	/// listeners only hear about real changes.
	/// </summary>
	private void SetActivePlayer(AEntityContainer entity)
	{
		if (entity == ActivePlayer)
			return;

		ActivePlayer = entity;
		ActivePlayerIndex = Players.IndexOf(ActivePlayer);

		if (OnSwitchActiveEntity != null)
			OnSwitchActiveEntity(ActivePlayer);
	}

	/// <summary>
	/// Adding an entity that is already in the list does nothing. The first entity added becomes
	/// active with the deck's input type. Each later one is put to sleep with no input until it is
	/// switched in.
	/// </summary>
	public void AddEntity(AEntityContainer newEntity)
	{
		if (!Players.Contains(newEntity))
		{
			// Base info
			newEntity.Entity.gameObject.layer = 10;
			newEntity.Entity.ModelLoader.LoadedModel.SetLayerRecursively(10);

			// Death control
			newEntity.Entity.DeathController.OnUnspawn += OnPlayerDeath;

			// Add to player
			Players.Add(newEntity);

			if (ActivePlayer == null)
			{
				SetActivePlayer(newEntity);

				newEntity.Input.SetAsInputType(InputType);
			}
			else
			{
				OtherPlayers.Add(newEntity);

				newEntity.Input.SetAsNone();
				newEntity.Loader.SetAsleep();
			}
		}
	}

	public void OnStartMapSwitch()
	{
		for (int i = 0; i < Players.Count; i++)
		{
			Players[i].OnStartMapSwitch();
		}
	}

	/// <summary>
	/// Every character is moved to the spawn point indexed by Players[0], so the list must not be
	/// empty here.
	/// </summary>
	public void OnEndMapSwitch()
	{
		int spawnPointIndex = Players[0].Loader.SpawnPointIndex;
		Transform newSpawnPoint = PlayerManager.GetInstance.GetSpawnPoint(spawnPointIndex);

		for (int i = 0; i < Players.Count; i++)
		{
			Players[i].Loader.SetSpawnPoint(newSpawnPoint, spawnPointIndex);
			Players[i].OnEndMapSwitch();
		}
	}

	public void Deactivate()
	{
		for (int i = 0; i < Players.Count; i++)
			Players[i].gameObject.SetActive(false);
	}

	/// <summary>
	/// With no active player this returns true. Otherwise it refuses a switch while a command is
	/// queued, while in knockback, or while the ability controller blocks it. Forced switches skip
	/// these checks.
	/// </summary>
	public bool CanSwitchToNextPlayer()
	{
		if (ActivePlayer != null)
		{
			if (ActivePlayer.Input.Input != null && ActivePlayer.Input.Input.CommandController.HasCommand)
				return false;

			if (ActivePlayer.Entity.KnockbackController != null && ActivePlayer.Entity.KnockbackController.IsInKnockback)
				return false;

			if (ActivePlayer.Entity.AbilityController != null && !ActivePlayer.Entity.AbilityController.CanSwitchCharacter)
				return false;
		}

		return true;
	}
	
	/// <summary>
	/// ActivePlayer must be set, because its position is read. The position and facing are captured
	/// before the old entity is deactivated, so the incoming character warps to the same spot. Only
	/// the owning client sends the index over the network, which stops received switches from
	/// echoing back.
	/// </summary>
	public bool SwitchToPlayerIndex(int playerTargetIndex)
	{
		if (playerTargetIndex < 0 || Players.Count <= playerTargetIndex)
			return false;

		if (Players[playerTargetIndex].Entity.DeathController.IsDead)
			return false;

		if (ActivePlayer == Players[playerTargetIndex])
			return false;
		
		Vector3 switchPosition = ActivePlayer.Entity.LocalTransform.position;
		Vector3 switchForward = ActivePlayer.Entity.LocalTransform.forward;

		// FX
        AFXController switchFxPrefab = BattleFXManager.GetInstance.GetFXForType(BattleFXManager.CommonFXTypes.PlayerSwitch);
        if( switchFxPrefab != null )
            switchFxPrefab.Play(switchPosition, switchForward, true);

		ActivePlayer.Input.SetAsNone();
		ActivePlayer.Entity.gameObject.SetActive(false);

		// Switch
		SetActivePlayer(Players[playerTargetIndex]);

		ActivePlayer.Entity.WarpToPosition(switchPosition, switchForward);
		ActivePlayer.Loader.WakeUp();
        ActivePlayer.Entity.gameObject.SetActive(true);
		ActivePlayer.Input.SetAsInputType(InputType);

		NET_SendActivePlayerSwitch(playerTargetIndex);
		return true;
    }

	/// <summary>
	/// The chain change starts only while the active character is running a skill. isInChainChange
	/// stops a second coroutine from starting while one is already running.
	/// </summary>
	public void DoChainChange()
	{
		if(ActivePlayer.Input.Input.CommandController.CurrentCommand != null
			&& ActivePlayer.Input.Input.CommandController.CurrentCommand.playerAction == EntityCommandController.PlayerActions.Skill
			&& !isInChainChange
			&& ActivePlayer.IsValid())
		{
			StartCoroutine(ChainChange_IE());
		}
    }

	private IEnumerator ChainChange_IE()
	{
		isInChainChange = true;
		// The loop waits one frame at a time until the skill command ends, or until the skill
		// controller allows a command override.
		while(ActivePlayer.Input.Input.CommandController.CurrentCommand != null
			&& ActivePlayer.Input.Input.CommandController.CurrentCommand.playerAction == EntityCommandController.PlayerActions.Skill)
		{
			if (ActivePlayer.Entity.SkillController.AllowCommandOverride)
			{
				break;
			}
			yield return null;
		}
		bool switched = SwitchToNextPlayer(true);
		if(switched && ActivePlayer.Entity.SkillController != null)
		{
			// After a forced switch, the search starts from the last skill and walks down toward
			// index 1. It stops at the first skill with enough SP, and the new character then
			// casts that skill at once.
			int skillIndex = ActivePlayer.Entity.SkillController.ActiveSkillList.Count - 1;
			for(; skillIndex > 0; skillIndex--)
			{
				bool hasEnoughSP = ActivePlayer.Entity.SkillController.ActiveSkillList[skillIndex].HasEnoughSP;
				if(hasEnoughSP)
				{
					break;
				}
			}
			if(skillIndex >= 0)
			{
				int animationID = ActivePlayer.Entity.SkillController.ActiveSkillList[skillIndex].SkillData.AnimationID;
				ActivePlayer.Input.Input.DoSkill(skillIndex, animationID, true);
			}
		}
		isInChainChange = false;
		yield break;
	}

	public bool SwitchToNextPlayer()
	{
		return SwitchToNextPlayer(false);
	}
	public bool SwitchToNextPlayer(bool forceSwitch)
	{
		if (!forceSwitch && !CanSwitchToNextPlayer())
			return false;

		// Take three players with the active one at index 2. The target becomes 3 and wraps to 0.
		// If 0 is dead, the loop moves to 1. If 1 is also dead, it reaches 2, the active player,
		// and the method returns false.
		int playerTargetIndex = Players.IndexOf(ActivePlayer) + 1;
		if (Players.Count <= playerTargetIndex)
			playerTargetIndex = 0;
		// Dead characters are skipped; the search stops at the next living one or back at the active one.
		while (Players[playerTargetIndex] != ActivePlayer && Players[playerTargetIndex].Entity.DeathController.IsDead)
			playerTargetIndex = (playerTargetIndex + 1) % Players.Count;

		// These controllers are stored before the early return and are later read by the switch
		// voice methods.
		ActivePlayerController = ActivePlayer.Entity;
		NextPlayerController = Players[playerTargetIndex].Entity;

		// The search lands back on the active player only when no other character is alive.
		if (Players[playerTargetIndex] == ActivePlayer)
			return false;		// There's only 1 alive player, ignore Switch

		bool hasSwitched = SwitchToPlayerIndex(playerTargetIndex);
		if (hasSwitched)
        {
			CharaSwitchVoice();
			SoundManager.PlayBattleSE(Constants.BattleSE.CharacterSwitch);
        }

		return hasSwitched;
    }

	/// <summary>
	/// This returns the next character in list order, wrapping to the start, without checking
	/// whether it is alive. It returns null only when the deck holds a single character.
	/// </summary>
	public AEntityContainer GetInactivePlayer()
    {
		int playerTargetIndex = Players.IndexOf(ActivePlayer) + 1;
		if (Players.Count <= playerTargetIndex)
			playerTargetIndex = 0;

		if (Players[playerTargetIndex] == ActivePlayer)
			return null; 

		return Players[playerTargetIndex];
	}

	/// <summary>
	/// Any voice already playing is stopped, and the outgoing character speaks a line chosen by the
	/// incoming character's type. The reply is handled by ChangeAfterVoice.
	/// </summary>
	private void CharaSwitchVoice()
    {
		SoundManager.StopAllVoice();
		int voicetype;
		if (CharaTypeCheck(NextPlayerController.CharacteristicsController.UserCharacter.voice_id) == Constants.CharaType.Teacher)
        {
			voicetype = 9;  // switch to Teacher
		} else
        {
			voicetype = 8;  // switch to Student
		}
		ActivePlayerController.VoiceController.SetBattleVoice(voicetype, EntityVoiceController.VoicePriorities.Switch);
		StartCoroutine(ChangeAfterVoice());
	}

	/// <summary>
	/// IsCanPlayVoice lets only one reply coroutine wait at a time, so a switch made during the
	/// wait gets no reply of its own. The controller fields are read after the wait, which means
	/// the reply uses the most recent switch pair. The voice check is polled every 0.1 seconds.
	/// </summary>
	IEnumerator ChangeAfterVoice()
    {
		if(IsCanPlayVoice == false)
        {
			yield break;
        }
		IsCanPlayVoice = false;

		while (SoundManager.VoicePlayingCheck())
        {
			yield return new WaitForSeconds(0.1f);
		}
		int voicetype;
		if (CharaTypeCheck(ActivePlayerController.CharacteristicsController.UserCharacter.voice_id) == Constants.CharaType.Teacher)
		{
			voicetype = 7;  // switched player voice is Teacher
		}
		else
		{
			voicetype = 6;  // switched player voice is Student
		}
		NextPlayerController.VoiceController.SetBattleVoice(voicetype, EntityVoiceController.VoicePriorities.Switch);

		IsCanPlayVoice = true;
	}

	public Constants.CharaType CharaTypeCheck(int charaID)
    {
		// The id is rounded down to its thousand. For example, 3042 gives 3000, which is Teacher,
		// 1999 gives 1000, which is Students, and 2500 gives 2000, which falls through to Enemy.
		int serieID = Mathf.FloorToInt(charaID / 1000f) * 1000;
		switch (serieID)
        {
			case 1000:
				return Constants.CharaType.Students;
			case 3000:
				return Constants.CharaType.Teacher;
        }
		return Constants.CharaType.Enemy;
	}

	/// <summary>
	/// This runs when a character's DeathController raises OnUnspawn. The forced switch ignores the
	/// command and knockback checks, so a living teammate always takes over. OnDeckDeath fires only
	/// once no character is left alive.
	/// </summary>
	private void OnPlayerDeath()
	{
		//BattleStatistic
		SimpleSingleton<BattleStatisticsManager>.GetInstance.AddUnitDown();

		if(PlayerManager.GetInstance.MyDeck == this)
		{
			SimpleSingleton<BattleStatisticsManager>.GetInstance.AddActivePlayerUnitDown();
		}

		// Switch to other Player
		if (HasAnyAlivePlayer())
			SwitchToNextPlayer(true);
		// All players dead
		else
		{
			IsDead = true;

			if (OnDeckDeath != null)
				OnDeckDeath(this);
		}
	}

	/// <summary>
	/// Runs every frame through Update. SP regenerates only for living characters that are not
	/// active.
	/// </summary>
	private void RegenSP()
	{
		for (int i = 0; i < Players.Count; i++)
		{
			if (Players[i] != ActivePlayer 
			&& !Players[i].Entity.DeathController.IsDead)
				Players[i].Entity.CharacteristicsController.UpdateSPRegen();
		}
	}

	private void Update()
	{
		RegenSP();
	}
	
	/// <summary>
	/// Nothing is sent when there is no PhotonView, no network connection, or when this client does
	/// not own the view.
	/// </summary>
	private void NET_SendActivePlayerSwitch(int playerTargetIndex)
	{
        if (PhotonView == null)
            return;

        if (NetworkManager.IsConnected
		&& PhotonView.isMine)
		{
			PhotonView.RPC("NET_ReceiveActivePlayerSwitch", PhotonTargets.Others, playerTargetIndex);
		}
	}

	private void NET_SendRespawn()
	{
        if (PhotonView == null)
            return;

        if (NetworkManager.IsConnected
		&& PhotonView.isMine)
		{
			PhotonView.RPC("NET_ReceiveRespawn", PhotonTargets.Others);
		}
	}

	#region NETWORK
	[PunRPC]
	public void NET_ReceiveActivePlayerSwitch(int playerTargetIndex)
	{
		SwitchToPlayerIndex(playerTargetIndex);
	}

	[PunRPC]
	public void NET_ReceiveRespawn()
	{
		Respawn();
	}
	#endregion
}
