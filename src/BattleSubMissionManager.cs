/*
 * Builds the battle's sub-mission objects when the singleton wakes. Each of the selected quest's
 * three sub-mission IDs is looked up in master data, and the record's type number picks a concrete
 * class from a static table. The new object is initialized with the record and its 1-based slot,
 * then appended to subMissions. Missing records and unmapped types are skipped silently, so the
 * list may hold fewer than three entries, or none when no quest is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSubMissionManager : SimpleSingleton<BattleSubMissionManager>
{
    /// <summary>
    /// Keys are the master record's type field; a type absent here, such as 5 or 7, produces no
    /// sub-mission.
    /// </summary>
    private static readonly Dictionary<int, System.Type> TypeForSubmissionTypes = new Dictionary<int, System.Type>
    {
        { 1, typeof(SubMission_DeckType) },
        { 2, typeof(SubMission_DeckElement) },
        { 3, typeof(SubMission_DeckCharacter) },
        { 4, typeof(SubMission_Extermination) },
        { 6, typeof(SubMission_ALLTreasure) },
        { 8, typeof(SubMission_NoDamage) },
        { 9, typeof(SubMission_NoContinue) },
        { 10, typeof(SubMission_TimeLimit) },
        { 11, typeof(SubMission_NoKO) },
        { 12, typeof(SubMission_NoSkill) },
        { 104, typeof(SubMission_KillCount) },
        { 106, typeof(SubMission_Treasure) }
    };

    public List<ASubMission> subMissions = new List<ASubMission>();

    public BattleSubMissionManager ( ) : base ( ) { }

    protected override void Awake ( )
    {
        base.Awake ( );

        InitializeSubMissions ( );
    }

    private void addSubMission ( int subMissionID, int index )
    {
        Models.MasterData_Quest_SubMission subMissionData = MonoSingleton<WebModelData>.GetInstance.MasterData.QuestSubMissions.GetSubMissionForSubMissionID ( subMissionID );

        if ( subMissionData != null )
        {
            System.Type subMissionType = null;
            bool foundMission = TypeForSubmissionTypes.TryGetValue ( subMissionData.type, out subMissionType );
            if ( foundMission )
            {
                // The as-cast yields null for a type not derived from ASubMission, and then
                // nothing is added.
                ASubMission newMission = System.Activator.CreateInstance ( subMissionType ) as ASubMission;
                if ( newMission != null )
                {
                    newMission.Initialize ( subMissionData, index );
                    subMissions.Add ( newMission );
                }
            }
        }
    }

    private void InitializeSubMissions ( )
    {
        if ( MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest != null )
        {
            // The slot passed stays fixed even when an earlier ID is skipped, so entries can be
            // indexed 1 and 3.
            addSubMission ( MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.sub_mission_id_1, 1 );
            addSubMission ( MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.sub_mission_id_2, 2 );
            addSubMission ( MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.sub_mission_id_3, 3 );
        }
    }
}
