using UnityEngine;

/// <summary>
/// Turns the player's touches into orders for the local player's fighter: a tap attacks, a quick
/// swipe dodges that way, a drag walks, a long press charges and its release lets the charge go,
/// a two-finger touch guards. In automatic control the fighter attacks whenever it is idle.
/// </summary>
public class InputManager : SimpleSingleton<InputManager>
{
	public float TapTime = 0.25f;
	public float HoldTime = 0.4f;
	public float DragDistance = 30f;
	public float SwipeSpeed = 1500f;

	private bool isPressed;
	private bool isDragging;
	private bool isCharging;
	private float pressTime;
	private Vector2 pressPosition;

	private AEntityInput PlayerInput
	{
		get
		{
			AEntityContainer player = PlayerManager.HasInstance() ? PlayerManager.GetInstance.MyPlayer : null;
			return player != null && player.Input != null ? player.Input.Input : null;
		}
	}

	/// <summary>
	/// Drops what the player is holding, so that it gives no order when let go.
	/// </summary>
	public void ForceRelease()
	{
		isPressed = false;
		isDragging = false;
		isCharging = false;
	}

	void Update()
	{
		AEntityInput input = PlayerInput;
		if (input == null || !input.isActiveAndEnabled)
		{
			ForceRelease();
			return;
		}
		if (BattleGameManager.HasInstance() && BattleGameManager.GetInstance.CurrentInputType == BattleGameManager.PlayerInputTypes.Auto)
		{
			ForceRelease();
			if (!input.CommandController.HasCommand)
			{
				input.CommandController.AddCommand(EntityCommandController.PlayerActions.Attack);
			}
			return;
		}
		Touch[] touches = Input.touches;
		if (touches.Length >= 2 && touches[1].phase == TouchPhase.Began)
		{
			ForceRelease();
			input.CommandController.AddCommand(EntityCommandController.PlayerActions.Guard, Parameters(input.TargetEntity.LocalTransform.forward));
			return;
		}
		if (touches.Length == 0)
		{
			return;
		}
		Touch touch = touches[0];
		if (touch.phase == TouchPhase.Began)
		{
			isPressed = true;
			isDragging = false;
			isCharging = false;
			pressTime = Time.time;
			pressPosition = touch.position;
			return;
		}
		if (!isPressed)
		{
			return;
		}
		Vector2 moved = touch.position - pressPosition;
		float heldTime = Time.time - pressTime;
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			isPressed = false;
			if (isCharging)
			{
				input.CommandController.AddCommand(EntityCommandController.PlayerActions.ReleaseCharge);
			}
			else if (moved.magnitude >= DragDistance && moved.magnitude / Mathf.Max(heldTime, 0.0001f) >= SwipeSpeed)
			{
				input.CommandController.AddCommand(EntityCommandController.PlayerActions.Dodge, Parameters(ToWorld(moved)));
			}
			else if (!isDragging && heldTime <= TapTime)
			{
				input.CommandController.AddCommand(EntityCommandController.PlayerActions.Attack);
			}
			return;
		}
		if (isDragging || (!isCharging && moved.magnitude >= DragDistance && heldTime > TapTime))
		{
			isDragging = true;
			input.CommandController.AddCommand(EntityCommandController.PlayerActions.Move, Parameters(ToWorld(moved)));
		}
		else if (!isCharging && heldTime >= HoldTime)
		{
			isCharging = true;
			input.CommandController.AddCommand(EntityCommandController.PlayerActions.Charge);
		}
	}

	/// <summary>
	/// The screen's up is the field's forward.
	/// </summary>
	private static Vector3 ToWorld(Vector2 screenDirection)
	{
		return new Vector3(screenDirection.x, 0f, screenDirection.y).normalized;
	}

	private static AEntityCommand.CommandParameters Parameters(Vector3 direction)
	{
		AEntityCommand.CommandParameters parameters = new AEntityCommand.CommandParameters();
		parameters.Vector3Param = direction;
		return parameters;
	}
}
