/*
 * Gadget version of the gacha reveal. PlayAnimation stores the drawn gadgets and the gacha id,
 * then runs the base sequence with the pattern stage disabled, so the opening animation can be
 * skipped with a click. Each gadget's rarity selects one of three rarity cut-ins, and its gadget
 * detail dialog is shown in turn. The highest-rarity pattern draw mirrors the card version.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GachaAnimation_Gadget : AGachaAnimation
{
    #region for Gadget Animation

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

    protected override string GachaObjectPath { get { return "UIAnimations/Gacha/GachaGadgetAnimation/GachaGadgetAnimationPrefab"; } }
    protected override string MiddleGachaObjectPath { get { return "UIAnimations/Gacha/GachaMiddleAnimation/GachaMiddleAnimationPrefab"; } }

    private int GachaID;
    private List<UserGadget> newGadgets = new List<UserGadget>();

    /// <summary>
    /// False is passed for hasPatternAnim, so runs started here go straight from START to the
    /// per-gadget cut-ins.
    /// </summary>
    public Coroutine PlayAnimation(List<UserGadget> gadgets, int gacha_id)
    {
        newGadgets = gadgets;
        GachaID = gacha_id;
        return PlayAnimation(newGadgets.Count, false);
    }

    /// <summary>
    /// Reached from the base sequence only when hasPatternAnim is true, which this class's
    /// PlayAnimation never passes.
    /// </summary>
    protected override string GetPatternAnimationName()
    {
        //----------------------------------
        // パターンデータのセット
        //----------------------------------
        int max_rarity_id = 0;
        int patternNo = 0;
        // Finds the highest rarity_id among the drawn gadgets. For example, rarities 2 and 4 give
        // 4, and an empty list leaves 0.
        foreach (UserGadget gadget in this.newGadgets)
        {
            if (max_rarity_id < gadget.Gadget.rarity_id)
            {
                max_rarity_id = gadget.Gadget.rarity_id;
            }
        }

        List<MasterData_GachaEffect> gachaEffects = MonoSingleton<WebModelData>.GetInstance.MasterData.GachaEffects.GachaEffects;
        // With no gadget, or with no effect row matching this gacha and rarity, patternNo stays 0
        // and PATTERN_1 is returned.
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
        int rareCutIn = ConvertToCutInID(newGadgets[objectIndex].Gadget.rarity_id);
        return GachaRarityCutIns[rareCutIn];
    }

    protected override void OpenDetailsOfObjectIndex(int objectIndex)
    {
        DialogManager.OpenDialog_GadgetDetails(newGadgets[objectIndex], true, true);
    }

    protected override bool IsDetailsOpen()
    {
        return MonoSingleton<DialogManager>.GetInstance.GadgetDetailController.IsOpen;
    }

    /// <summary>
    /// Uses the card rarity values for gadget rarity ids. N, R and SR give index 0, SSR gives 1,
    /// and any other value gives 2.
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
