/*
 * Routes battle tutorial events to two sub-tutorial components and reports what the active one
 * awaits. SetActionCompleted forwards only Move, Attack and BossSpawn, and ignores Swipe, Skill
 * and None. GetCurrentAction checks SubTutorial_001 before SubTutorial_003, so the first one's
 * action wins when both are active. It returns None when neither is.
 */
using UnityEngine;

public class BattleTutorialManager : SimpleSingleton<BattleTutorialManager>
{
    public enum Actions
    {
        None = 0,
        Move = 1,
        Swipe = 2,
        Attack = 3,
        Skill = 4,
        BossSpawn = 50
    }

    public BattleTutorialManager ( ) : base ( ) { }

    public SubTutorial_Battle001 SubTutorial_001;
    public SubTutorial_Battle003 SubTutorial_003;

    public void SetActionCompleted ( BattleTutorialManager.Actions action )
    {
        switch ( action )
        {
            case BattleTutorialManager.Actions.Move:
                SubTutorial_001.ReceivedEnd_Move ( );
                break;
            case BattleTutorialManager.Actions.Attack:
                SubTutorial_001.ReceivedEnd_Attack ( );
                break;
            case BattleTutorialManager.Actions.BossSpawn:
                SubTutorial_003.ReceiveAction_BossSpawnFinished ( );
                break;
        }
    }

    public Actions GetCurrentAction()
    {
        if(SubTutorial_001.isActiveAndEnabled)
        {
            return SubTutorial_001.CurrentAction;
        }
        else if(SubTutorial_003.isActiveAndEnabled)
        {
            return SubTutorial_003.CurrentAction;
        }
        return Actions.None;
    }
}
