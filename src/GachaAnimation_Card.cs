/*
 * Card version of the gacha reveal. PlayAnimation stores the drawn cards and the gacha id, then
 * runs the base sequence with the pattern stage enabled. The pattern cut-in is drawn from the
 * gacha-effect master data for the highest card rarity. Each card's rarity picks one of three
 * rarity cut-ins, and its card detail dialog is shown in turn.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GachaAnimation_Card : AGachaAnimation
{
    #region  for Card Animation

    /// <summary>
    /// The value returned by DrawLots is used directly as an index into this table, so effect keys
    /// must fall in 0..8.
    /// </summary>
    private static readonly string[] GachaPatternCutIns =
    {
        "PATTERN_1",
        "PATTERN_2",
        "PATTERN_3",

        // 抽選エフェクトなしの場合は暫定でパターン３指定
        "PATTERN_3",
        "PATTERN_3",
        "PATTERN_3",
        "PATTERN_3",
        "PATTERN_3",
        "PATTERN_3",
    };
    private static readonly string[] GachaRarityCutIns =
    {
        "RARITY_1",
        "RARITY_2",
        "RARITY_3"
    };
    #endregion

    protected override string GachaObjectPath { get { return "UIAnimations/Gacha/GachaAnimation/GachaAnimationPrefab"; } }
    protected override string MiddleGachaObjectPath { get { return "UIAnimations/Gacha/GachaMiddleAnimation/GachaMiddleAnimationPrefab"; } }

    private int GachaID;
    private List<UserCard> newCards = new List<UserCard>();

    /// <summary>
    /// The list and gacha id are stored before the run starts, because the override callbacks read
    /// them as each stage plays.
    /// </summary>
    public Coroutine PlayAnimation(List<UserCard> cards, int gacha_id)
    {
        newCards = cards;
        GachaID = gacha_id;
        return PlayAnimation(newCards.Count, true);
    }

    protected override string GetPatternAnimationName()
    {
        //----------------------------------
        // パターンデータのセット
        //----------------------------------
        int max_rarity_id = 0;
        int patternNo = 0;
        // Finds the highest rarity_id among the drawn cards. For example, rarities 1, 3 and 2 give
        // 3, and an empty list leaves 0.
        foreach (UserCard card in this.newCards)
        {
            if (max_rarity_id < card.Card.rarity_id)
            {
                max_rarity_id = card.Card.rarity_id;
            }
        }

        List<MasterData_GachaEffect> gachaEffects = MonoSingleton<WebModelData>.GetInstance.MasterData.GachaEffects.GachaEffects;
        // With no card, or with no effect row matching this gacha and rarity, patternNo stays 0
        // and PATTERN_1 plays.
        if (max_rarity_id > 0)
        {
            MasterData_GachaEffect data = gachaEffects.Find(x => x.gacha_id == GachaID && x.rarity_id == max_rarity_id);
            if (data != null)
            {
                patternNo = DrawLots(data);
            }
        }

        return GachaPatternCutIns[patternNo];
    }

    protected override string GetRarityAnimationName(int objectIndex)
    {
        int rareCutIn = ConvertToCutInID(newCards[objectIndex].Card.rarity_id);
        return GachaRarityCutIns[rareCutIn];
    }

    protected override void OpenDetailsOfObjectIndex(int objectIndex)
    {
        DialogManager.OpenDialog_CardDetails(newCards[objectIndex], true, true);
    }

    protected override bool IsDetailsOpen()
    {
        return MonoSingleton<DialogManager>.GetInstance.CardDetailController.IsOpen;
    }

    /// <summary>
    /// Maps a rarity to an index into GachaRarityCutIns. N, R and SR use RARITY_1 and SSR uses
    /// RARITY_2. Every other value, including unknown ones, uses RARITY_3.
    /// </summary>
    int ConvertToCutInID(int rarity_id)
    {
        switch (rarity_id)
        {
            case (int)CardRarityTypeData.Rarity.N:
            case (int)CardRarityTypeData.Rarity.R:
            case (int)CardRarityTypeData.Rarity.SR:
                return 0;

            case (int)CardRarityTypeData.Rarity.SSR:
                return 1;

            default:
                return 2;
        }
    }
}
