/*
 * Queues actions as pooled Command records and runs only the head of the queue each frame against
 * the current input's target entity. AddCommand looks up the action's AEntityCommand in the
 * input's EntityCommands map, fills a Command taken from the pool, and inserts it in the queue by
 * enum value. Update first ages buffer times and drops expired commands that never started, then
 * runs Commands[0] through Start, Execute and End. A head that finishes or is overridden is
 * returned to the pool, and the next command runs in the same frame. SetInput must be called
 * before AddCommand, because currInput is used there without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityCommandController : MonoBehaviour
{
    #region Enum
    

    /// <summary>
    /// The declaration order matters because AddCommand compares these values. Lower values are
    /// placed nearer the front of the queue, so with None = 0, Skill is 1 and UnlockState is 8.
    /// </summary>
    public enum PlayerActions
    {
        None = 0,

        Skill,
        Dodge,
        Guard,
        Move,
        Attack,
        Charge,
        ReleaseCharge,       
        UnlockState,
    }
    #endregion

    #region ActionInput

    int _currCommandID = 0;
    /// <summary>
    /// Each read advances the counter. After 10000 the next value is 1, so this getter never
    /// returns 0.
    /// </summary>
    int NextCommandID
    {
        get
        {
            _currCommandID++;

            if (_currCommandID > 10000)
                _currCommandID = 1;

            return _currCommandID;
        }
    }

    /// <summary>
    /// Instances are reused from the pool, so AddCommand overwrites every field, including
    /// CurrentResult.
    /// </summary>
    public class Command
    {
        public int CommandID;                               //Command ID

        public AEntityCommand EntityCommand;                //실행할 Command
        public AEntityCommand.CommandParameters ActionParameters;       //Command 실행 파라메터

        public AEntityCommand.ActionResult CurrentResult = AEntityCommand.ActionResult.None;    //현 Command 실행 결과

        public PlayerActions playerAction;
        /// <summary>
        /// This is the number of seconds left for the command to start. It is reduced by deltaTime
        /// every frame.
        /// </summary>
        public float bufferTime;
    }

    public List<Command> Commands = new List<Command>();
    /// <summary>
    /// Removed commands are stored here and reused by GetNewCommand.
    /// </summary>
    private List<Command> PoolCommands = new List<Command>();

    private AEntityInput currInput;
    #endregion

    #region Function
    public void SetInput(AEntityInput input)
    {
        currInput = input;
    }

    public void ClearCommands()
    {
        // Removing through removeCommandAtIndex means every command that has already started gets
        // its OnRemoveCommand call.
        while (Commands.Count > 0)
        {
            removeCommandAtIndex(0);
        }
    }

    private Command GetNewCommand()
    {
        Command nCommand = null;

        if (PoolCommands.Count > 0)
        {
            nCommand = PoolCommands[0];
            PoolCommands.RemoveAt(0);
        }
        else
        {
            nCommand = new Command();
        }

        return nCommand;
    }

    /// <summary>
    /// Every parameterless AddCommand call shares this one parameters instance.
    /// </summary>
    AEntityCommand.CommandParameters dummyParam = new AEntityCommand.CommandParameters();
    public void AddCommand(PlayerActions newAction)
    {
        AddCommand(newAction, dummyParam);
    }

    public void AddCommand(PlayerActions newAction, AEntityCommand.CommandParameters ActionParameters)
    {
        AddCommand(newAction, ActionParameters, NextCommandID);
    }

    public void AddCommand(PlayerActions newAction, AEntityCommand.CommandParameters ActionParameters, int commandID)
    {
        // Commands are refused outside battle.
        if (SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle == false)
            return;

        // 행동불능이면 행동통제상실기 커맨드 외에 모든 커맨드는 실행되면 안됨
        if (currInput.TargetEntity.CanExecuteAction() == false && IgnoreActionLockActions.Contains(newAction) == false)
            return;

        AEntityCommand action = null;

        // The map key is the enum cast to int. An action that has no entry is ignored without any
        // error.
        bool exist = currInput.EntityCommands.TryGetValue((int)newAction, out action);

        if (exist == false || action == null)
            return;

        if (exist && action != null)
        {
            Command nCommand = GetNewCommand();
            nCommand.CommandID = commandID;
            nCommand.EntityCommand = action;
            nCommand.ActionParameters = ActionParameters;
            nCommand.playerAction = newAction;
            nCommand.bufferTime = action.BufferTime;
            nCommand.CurrentResult = AEntityCommand.ActionResult.None;

            // CurrentCommand is non-null only while the head is InProgress. A running head that
            // the new command overrides is removed before the new command is inserted.
            if (CurrentCommand != null)
            {
                if (CurrentCommand.EntityCommand.IsOverridenByCommand(currInput.TargetEntity, nCommand))
                {
                    removeCurrentCommand();
                }
            }

            int addCommandIndex = -1;

            if (Commands.Count > 0)
            {
                // The loop scans from the back for the last command whose action value is less
                // than or equal to the new one, or which is in progress, and inserts the new
                // command after it. Example: for the queue [Attack (in progress), Charge], adding
                // Move skips Charge (6 > 4) and stops at Attack, which gives [Attack, Move,
                // Charge]. Equal values keep their arrival order. If nothing matches, the command
                // goes in at index 0.
                for (int i = Commands.Count - 1; i >= 0; --i)
                {
                    if (Commands[i].playerAction <= newAction ||
                        Commands[i].CurrentResult == AEntityCommand.ActionResult.InProgress)
                    {
                        addCommandIndex = i;
                        break;
                    }
                }
            }

            Commands.Insert(addCommandIndex + 1, nCommand);
        }
    }

    private bool IsActionResultFinished(AEntityCommand.ActionResult actionResult)
    {
        if (actionResult == AEntityCommand.ActionResult.Failure ||
            actionResult == AEntityCommand.ActionResult.Success)
            return true;

        return false;
    }

    /// <summary>
    /// StartCommand runs only on the first attempt, when the result is None. If it fails, Failure
    /// is returned without calling Execute or End. EndCommand runs once, on the frame the result
    /// becomes Success or Failure.
    /// </summary>
    private AEntityCommand.ActionResult TryExecuteAction(AEntityCommand action, AEntityCommand.CommandParameters parameters, AEntityCommand.ActionResult currentResult)
    {
        if (action != null)
        {
            AEntityCommand.ActionResult commandResult = AEntityCommand.ActionResult.Failure;

            if (currentResult == AEntityCommand.ActionResult.None)
            {
                if (action.StartCommand(currInput.TargetEntity) == false)
                {
                    return AEntityCommand.ActionResult.Failure;
                }
            }

            commandResult = action.ExecuteCommand(currInput.TargetEntity, parameters);

            if (IsActionResultFinished(commandResult))
            {
                action.EndCommand(currInput.TargetEntity, parameters);
            }

            return commandResult;
        }

        return AEntityCommand.ActionResult.Failure;
    }

    /// <summary>
    /// These actions are accepted even when the entity's CanExecuteAction returns false.
    /// </summary>
    private static readonly List<PlayerActions> IgnoreActionLockActions = new List<PlayerActions>()
    {
        PlayerActions.ReleaseCharge
    };

    private void removeCommandAtIndex(int commandIndex)
    {
        // Indexes out of range are ignored. OnRemoveCommand runs only for commands that were
        // attempted, which means their result is not None.
        if (commandIndex >= 0 && commandIndex < Commands.Count)
        {
            if (Commands[commandIndex].CurrentResult != AEntityCommand.ActionResult.None)
            {
                Commands[commandIndex].EntityCommand.OnRemoveCommand(currInput.TargetEntity);
            }

            PoolCommands.Add(Commands[commandIndex]);
            Commands.RemoveAt(commandIndex);
        }
    }

    private void removeCurrentCommand()
    {
        removeCommandAtIndex(0);
    }

    /// <summary>
    /// Expired commands are removed before buffers are decremented. A command with buffer 0
    /// therefore survives its first frame (0 is not less than 0) and is removed on the next frame
    /// if it still has not started.
    /// </summary>
    private void UpdateInputActionBuffer()
    {
        for (int i = 0; i < Commands.Count; ++i)
        {
            if (Commands[i].bufferTime < 0.0f && Commands[i].CurrentResult == AEntityCommand.ActionResult.None)
            {
                removeCommandAtIndex(i);
                // Stepping back keeps the element that shifted into slot i from being skipped.
                i--;
            }
        }

        // Started commands are decremented as well, but they are never removed here because their
        // result is no longer None.
        Commands.ForEach((x) =>
        {
            x.bufferTime -= Time.deltaTime;
        });
    }

    private void UpdateActions()
    {
        if (SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle == false)
        {
            ClearCommands();
        }

        // After a clear outside battle the queue is empty, so nothing runs.
        if (Commands.Count > 0)
        {
            AEntityCommand currAction = Commands[0].EntityCommand;

            AEntityCommand.ActionResult result = TryExecuteAction(currAction, Commands[0].ActionParameters, Commands[0].CurrentResult);
            Commands[0].CurrentResult = result;

            if (IsActionResultFinished(result))
            {
                removeCommandAtIndex(0);
                // The recursion lets several commands that finish at once, such as moves, run in a
                // single frame.
                UpdateActions();
            }
            else
            {
                if (Commands.Count >= 2)
                {
                    // A head that is still unfinished is dropped when the next queued command
                    // overrides it.
                    if (Commands[0].EntityCommand.IsOverridenByCommand(currInput.TargetEntity, Commands[1]))
                    {
                        removeCommandAtIndex(0);
                        UpdateActions();
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (currInput != null && currInput.TargetEntity != null)
        {
            UpdateInputActionBuffer();
            // Buffers age even while the entity is invalid, but commands run only when IsValid
            // returns true.
            if (currInput.TargetEntity.IsValid())
            {
                UpdateActions();
            }
        }

        UpdateDebugLog();
    }
    #endregion

    #region Property

    /// <summary>
    /// This returns null when the queue is empty or the head has not started yet.
    /// </summary>
    public Command CurrentCommand
    {
        get
        {
            if (Commands.Count > 0)
            {
                if (Commands[0].CurrentResult == AEntityCommand.ActionResult.InProgress)
                {
                    return Commands[0];
                }
            }
            return null;
        }
    }

    public bool HasCommand
    {
        get
        {
            return Commands.Count > 0;
        }
    }
    #endregion

    #region DebugUI


    private void UpdateDebugLog()
    {
        if (Debug.isDebugBuild && ASingleton<BattleDebugUIController>.HasInstance() && currInput is EntityInput_Player && SimpleSingleton<BattleDebugUIController>.GetInstance.IsCommandDisplayActive)
        {
            string commandString = string.Empty;

            for (int i = 0; i < Commands.Count; ++i)
            {
                // The columns are index, action, result and remaining buffer time.
                commandString += string.Format("{3}\t{0}\t\t{1}\t\t{2}\n", Commands[i].playerAction.ToString(), Commands[i].CurrentResult.ToString(), Commands[i].bufferTime, i);
            }

            SimpleSingleton<BattleDebugUIController>.GetInstance.SetCommandString(commandString);
        }
    }
    #endregion
}
