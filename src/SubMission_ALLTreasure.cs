/*
 * Passes when taken treasure reaches the statistics total, so a stage with a total of zero passes
 * at once.
 */
using UnityEngine;

public class SubMission_ALLTreasure : ASubMission
{
    public SubMission_ALLTreasure ( ) : base ( ) { }

    public override bool IsSuccess ( )
    {
        var currStatistics = SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics;
        if ( currStatistics.TakenTreasure >= currStatistics.TotalTreasure )
            return true;
        return false;
    }
}
