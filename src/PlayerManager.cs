using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players' decks: the local player's own (MyDeck) and the others, their spawn points, and the
/// fighter each deck has on the field.
/// </summary>
public class PlayerManager : SimpleSingleton<PlayerManager>
{
	public EntityContainer PlayerEntityContainerPrefab;
	public List<Transform> SpawnPoints = new List<Transform>();

	public readonly List<PlayerDeck> PlayerDecks = new List<PlayerDeck>();

	public PlayerDeck MyDeck { get; private set; }

	public event Action<AEntityContainer> OnSwitchMyEntity;

	public AEntityContainer MyPlayer
	{
		get { return MyDeck != null ? MyDeck.ActivePlayer : null; }
	}

	/// <summary>
	/// The fighter each deck has on the field.
	/// </summary>
	public List<AEntityContainer> Players
	{
		get { return PlayerDecks.FindAll(x => x.ActivePlayer != null).ConvertAll(x => x.ActivePlayer); }
	}

	/// <summary>
	/// The decks this client runs: all of them offline, else those whose view is its own.
	/// </summary>
	public List<PlayerDeck> LocalDecks
	{
		get { return PlayerDecks.FindAll(x => x.PhotonView == null || !NetworkManager.IsConnected || x.PhotonView.isMine); }
	}

	public bool HasAnyValidEntity()
	{
		return PlayerDecks.Exists(x => x.IsValid());
	}

	/// <summary>
	/// The spawn point of that index, the first one for an unknown index.
	/// </summary>
	public Transform GetSpawnPoint(int spawnPointIndex)
	{
		if (spawnPointIndex >= 0 && spawnPointIndex < SpawnPoints.Count)
		{
			return SpawnPoints[spawnPointIndex];
		}
		return SpawnPoints.Count > 0 ? SpawnPoints[0] : null;
	}

	public void AddDeck(PlayerDeck deck, bool isMine)
	{
		PlayerDecks.Add(deck);
		if (isMine)
		{
			MyDeck = deck;
			deck.OnSwitchActiveEntity += entity =>
			{
				if (OnSwitchMyEntity != null)
				{
					OnSwitchMyEntity(entity);
				}
			};
		}
	}

	/// <summary>
	/// Makes a deck of the given characters at a spawn point: the first one on the field, the others
	/// on the bench. The local player's deck takes the player's orders, another deck its AI. Its view
	/// (given its id by SetOwner) carries the deck's switches and respawns to the other players.
	/// </summary>
	public PlayerDeck SpawnDeck(List<Models.BattleCharacterModel> characters, int spawnPointIndex, bool isMine)
	{
		PlayerDeck deck = new GameObject(isMine ? "MyDeck" : "PlayerDeck", typeof(PhotonView)).AddComponent<PlayerDeck>();
		deck.transform.SetParent(transform, false);
		foreach (Models.BattleCharacterModel character in characters)
		{
			EntityContainer container = Instantiate(PlayerEntityContainerPrefab, deck.transform);
			container.SetFaction(AEntityContainer.Factions.Heroes);
			container.Loader.SetSpawnPoint(GetSpawnPoint(spawnPointIndex), spawnPointIndex);
			container.Loader.LoadEntity(character);
			deck.AddEntity(container);
		}
		deck.SetAsInputType(isMine ? EntityContainer_Input.InputTypes.Player : EntityContainer_Input.InputTypes.AI);
		AddDeck(deck, isMine);
		return deck;
	}
}
