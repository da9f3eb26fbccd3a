/*
 * Passes when treasure taken reaches the record's value1; with value1 3, taking 3 or more
 * succeeds.
 */
using UnityEngine;

public class SubMission_Treasure : ASubMission
{
    public SubMission_Treasure ( ) : base ( ) { }

    public override bool IsSuccess ( )
    {
        var currStatistics = SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics;
        if ( currStatistics.TakenTreasure >= base.SubMissionData.value1 )
            return true;
        return false;
    }
}
