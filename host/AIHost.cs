// The enemies' AI and the level design of the quests' maps. NodeCanvas graphs are editor assets, so the behaviour
// tree that the enemy's model brings and the state machine of the map are built here in code.
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;

public static class AIHost
{
	public const string EnemiesVariable = "Enemies";
	public const string DoorVariable = "Door";
	public const string MoveTargetVariable = "MoveTarget";
	public const string TutorialMapName = "Map_Tutorial";

	// The enemy's tree: take the closest foe, walk up to it, flash and strike.
	public static BehaviourTreeOwner NewEnemyTree()
	{
		BehaviourTree tree = ScriptableObject.CreateInstance<BehaviourTree>();
		tree.primeNode = new Sequencer(
			new ActionNode(new FindClosestEnemy { SaveTo_Entity = Bound<AEntityContainer>("TargetEntity"), SaveTo_Transform = Bound<Transform>("TargetTransform") }),
			new ActionNode(new MoveToTarget { Target = Bound<AEntityContainer>("TargetEntity"), TargetTransform = Bound<Transform>("TargetTransform"), Range = 1.5f }),
			new ActionNode(new BlinkColor { Color = Color.red }),
			new ActionNode(new AttackTarget { Target = Bound<AEntityContainer>("TargetEntity") }));
		BehaviourTreeOwner owner = EngineLoop.NewPrefab("EnemyAI", typeof(BehaviourTreeOwner)).GetComponent<BehaviourTreeOwner>();
		owner.graph = tree;
		return owner;
	}

	// A map whose level design waits for the player, then locks the door and spawns the enemy, and unlocks the
	// door once the enemy is down.
	public static GameObject NewLevelMap(string mapName, int enemyModelId)
	{
		GameObject map = EngineLoop.NewPrefab(mapName);
		Child(map, "PlayerSpawn", Vector3.zero).tag = BattleMapLoader.PlayerSpawnPointTag;
		GameObject enemies = Child(map, EnemiesVariable, new Vector3(0f, 0f, 6f));
		Child(enemies, "Enemy", new Vector3(0f, 0f, 6f)).AddComponent<SpawnPoint_Enemy>().ModelId = enemyModelId;
		GameObject wall = Child(map, DoorVariable, new Vector3(0f, 0f, -3f));
		wall.AddComponent<WallElement>();
		Collider collider = wall.AddComponent<Collider>();
		collider.size = new Vector3(4f, 3f, 0.5f);
		collider.enabled = false;

		FSM fsm = ScriptableObject.CreateInstance<FSM>();
		fsm.AddState("Wait");
		fsm.AddState("Fight", new LockDoor { Door = Bound<Transform>(DoorVariable) }, new ExecuteSpawn { SpawnPoint = Bound<Transform>(EnemiesVariable) });
		fsm.AddState("Cleared", new UnlockDoor { Door = Bound<Transform>(DoorVariable) });
		fsm.AddTransition("Wait", "Fight", new IsPlayerInRange { Target = Bound<Transform>(EnemiesVariable), Range = 10f });
		fsm.AddTransition("Fight", "Cleared", new IsEnemyDead { Enemy = Bound<Transform>(EnemiesVariable) });
		GameObject design = Design(map, "LevelDesign", fsm);
		design.AddComponent<FSMOwnerHelper>().Target = design.GetComponent<FSMOwner>();
		design.GetComponent<Blackboard>().SetValue(DoorVariable, wall.transform);
		if (mapName == TutorialMapName) {
			// The first battle tutorial's steps, each once the tutorial asks for it: a walk up to the marker, then the enemy down
			// (heard as the map's switch begins, so this machine runs in every phase).
			FSM tutorial = ScriptableObject.CreateInstance<FSM>();
			tutorial.AddState("Wait");
			tutorial.AddState("Move");
			tutorial.AddState("Moved", new SetTutorialStepCleared { Step = BattleTutorialManager.Actions.Move });
			tutorial.AddState("Attack");
			tutorial.AddState("Attacked", new SetTutorialStepCleared { Step = BattleTutorialManager.Actions.Attack });
			tutorial.AddTransition("Wait", "Move", new IsInBattleTutorialStep { Step = BattleTutorialManager.Actions.Move });
			tutorial.AddTransition("Move", "Moved", new IsPlayerInRange { Target = Bound<Transform>(MoveTargetVariable), Range = 1.5f });
			tutorial.AddTransition("Moved", "Attack", new IsInBattleTutorialStep { Step = BattleTutorialManager.Actions.Attack });
			tutorial.AddTransition("Attack", "Attacked", new IsEnemyDead { Enemy = Bound<Transform>(EnemiesVariable) });
			Design(map, "TutorialDesign", tutorial).GetComponent<Blackboard>().SetValue(MoveTargetVariable, Child(map, MoveTargetVariable, new Vector3(0f, 0f, 3f)).transform);
		}
		return map;
	}

	// A level-design object of the map that runs the state machine, on a blackboard of the map's parts.
	static GameObject Design(GameObject map, string name, FSM fsm)
	{
		GameObject design = Child(map, name, Vector3.zero);
		design.AddComponent<FSMOwner>().graph = fsm;
		design.AddComponent<Blackboard>().SetValue(EnemiesVariable, map.transform.Find(EnemiesVariable));
		return design;
	}

	// The enemy side of the battle scene: the AI input on the fighters' prefab and the model of the enemy with its tree.
	public static void BuildScene(int enemyModelId)
	{
		EntityContainer prefab = PlayerManager.GetInstance.PlayerEntityContainerPrefab;
		EntityInput_AI input = prefab.gameObject.AddComponent<EntityInput_AI>();
		input.enabled = false;
		prefab.Input.AIInput = input;
		GameObject model = BattleHost.BuildModelPrefab("EnemyModel");
		model.GetComponent<ModelInfos>().BVRTree = NewEnemyTree();
		EngineLoop.RegisterResource(string.Format(EntityModelLoader.ModelPathFormat, enemyModelId), model);
	}

	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject child = GameHost.Child(parent, name);
		child.transform.position = position;
		return child;
	}

	static BBParameter<T> Bound<T>(string variable)
	{
		return new BBParameter<T> { name = variable };
	}
}
