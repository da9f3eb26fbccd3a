/*
 * Listens for API results from the ApiManager singleton and turns each request error into a
 * player-facing reaction. OnEnable subscribes OnApiError to the result event and OnDisable removes
 * it, so reactions happen only while this component is enabled. OnApiError tries three switches in
 * turn. Most codes open an OK dialog with localized text, and some also reset the game once
 * confirmed. A few open the stamina, shop or maintenance flows, and any code not listed falls to a
 * reset dialog keyed by the error name or a generic key.
 */
using System.Collections;
using UnityEngine;

public class ApiGenericErrorManager : MonoSingleton<ApiManager>
{
    //===================================================
    // event functions.
    //===================================================
    private void OnEnable()
    {
        // Pairs with the removal in OnDisable; without that removal, a disabled or destroyed
        // component would still be invoked by the event and keep opening dialogs.
        MonoSingleton<ApiManager>.GetInstance.OnApiResultEvent += OnApiError;
    }

    private void OnDisable()
    {
        // Checked before GetInstance so that teardown touches the ApiManager singleton only when
        // HasInstance() reports one.
        if (HasInstance())
        {
            MonoSingleton<ApiManager>.GetInstance.OnApiResultEvent -= OnApiError;
        }
    }

    //===================================================
    // API functions.
    //===================================================
    private void OnApiError(int requestID, ApiConstants.RequestErrors requestError, Hashtable data)
    {
        // Every result arrives here, including successes. requestID is never read, and data is
        // used only in the maintenance case. handled starts true and each default sets it false,
        // so a code stops at the first switch that lists it and never reaches the later ones.
        bool handled = true;

        // First group covers quest and card errors. OpenResetWindow cases restart the game after
        // OK, while OpenErrorWindow cases only inform; e.g. ERROR_QUEST_IS_CLOSED restarts but
        // ERROR_QUEST_TYPE_WRONG just shows its text.
        switch(requestError)
        {
            // GameCharacterManager
            case ApiConstants.RequestErrors.ERROR_QUEST_IS_CLOSED:                  OpenResetWindow("ERROR_QUEST_IS_CLOSED");                       break;
            case ApiConstants.RequestErrors.ERROR_QUEST_IS_LOCK:                    OpenResetWindow("ERROR_QUEST_IS_LOCK");                         break;
            // A stamina shortage opens the stamina recovery dialog instead of a text message.
            case ApiConstants.RequestErrors.ERROR_QUEST_STAMINA_NOT_ENOUGH:			DialogManager.OpenDialog_Stamina(DialogStaminaController.StaminaMode.StaminaRecovery); break;
            case ApiConstants.RequestErrors.ERROR_QUEST_QUESTUUID_INVALID:          OpenResetWindow("ERROR_QUEST_QUESTUUID_INVALID");               break;
            case ApiConstants.RequestErrors.ERROR_QUEST_TYPE_WRONG:                 OpenErrorWindow("ERROR_QUEST_TYPE_WRONG");                      break;
            case ApiConstants.RequestErrors.ERROR_QUEST_SUPPORT_INVALID:            OpenErrorWindow("ERROR_QUEST_SUPPORT_INVALID");                 break;
            case ApiConstants.RequestErrors.ERROR_QUEST_MEMBER_INVALID:             OpenErrorWindow("ERROR_QUEST_MEMBER_INVALID");                  break;
            case ApiConstants.RequestErrors.ERROR_QUEST_USER_RANK_NOT_ENOUGH:       OpenErrorWindow("ERROR_QUEST_USER_RANK_NOT_ENOUGH");            break;
            case ApiConstants.RequestErrors.ERROR_QUEST_DUPLICATE_CALL:             OpenErrorWindow("ERROR_QUEST_DUPLICATE_CALL");                  break;
            case ApiConstants.RequestErrors.ERROR_QUEST_MULTI_NO_CONTINUE:          OpenErrorWindow("ERROR_QUEST_MULTI_NO_CONTINUE");               break;
            case ApiConstants.RequestErrors.ERROR_QUEST_MAX_CONTINUE:               OpenErrorWindow("ERROR_QUEST_MAX_CONTINUE");                    break;
            case ApiConstants.RequestErrors.ERROR_QUEST_ADV_IS_LOCK:                OpenErrorWindow("ERROR_QUEST_ADV_IS_LOCK");                     break;
            case ApiConstants.RequestErrors.ERROR_QUEST_SUBMISSION_INVALID:	        OpenResetWindow("ERROR_QUEST_SUBMISSION_INVALID");              break;
            case ApiConstants.RequestErrors.ERROR_QUEST_MEMBER_COUNT_ERROR:	        OpenResetWindow("ERROR_QUEST_MEMBER_COUNT_ERROR");              break;
            case ApiConstants.RequestErrors.ERROR_QUEST_MEMBER_LUCK_INVALID:        OpenResetWindow("ERROR_QUEST_MEMBER_LUCK_INVALID");             break;
            case ApiConstants.RequestErrors.ERROR_QUEST_MEMBER_ID_INVALID:	        OpenResetWindow("ERROR_QUEST_MEMBER_ID_INVALID");               break;
            case ApiConstants.RequestErrors.ERROR_QUEST_WEEKDAY_INVALID:            OpenErrorWindow("ERROR_QUEST_WEEKDAY_INVALID");                 break;            
            case ApiConstants.RequestErrors.ERROR_QUEST_STAMINA_MAX_NOT_ENOUGH:     OpenErrorWindow("ERROR_QUEST_STAMINA_MAX_NOT_ENOUGH");          break;

            case ApiConstants.RequestErrors.ERROR_CARD_USER_ID_INVALID:             OpenErrorWindow("ERROR_CARD_USER_ID_INVALID");                    break;
            case ApiConstants.RequestErrors.ERROR_CARD_USING_BY_SUPPORT:            OpenErrorWindow("ERROR_CARD_USING_BY_SUPPORT");                   break;
            case ApiConstants.RequestErrors.ERROR_CARD_USING_BY_DECK:               OpenErrorWindow("ERROR_CARD_USING_BY_DECK");                      break;
            case ApiConstants.RequestErrors.ERROR_CARD_SALE_MAX_NUM:                OpenErrorWindow("ERROR_CARD_SALE_MAX_NUM");                       break;
            case ApiConstants.RequestErrors.ERROR_CARD_COMBINE_MATERIAL_MAX_NUM:    OpenErrorWindow("ERROR_CARD_COMBINE_MATERIAL_MAX_NUM");           break;
            case ApiConstants.RequestErrors.ERROR_COIN_NOT_ENOUGH:                  OpenErrorWindow("ERROR_COIN_NOT_ENOUGH");                         break;
            case ApiConstants.RequestErrors.ERROR_MATERIAL_DATA_MULTIPLE:           OpenErrorWindow("ERROR_MATERIAL_DATA_MULTIPLE");                  break;
            case ApiConstants.RequestErrors.ERROR_MATERIAL_STONE_NOT_ENOUGH:        OpenErrorWindow("ERROR_MATERIAL_STONE_NOT_ENOUGH");               break;
            case ApiConstants.RequestErrors.ERROR_NO_MATERIAL:                      OpenErrorWindow("ERROR_NO_MATERIAL");                             break;
            case ApiConstants.RequestErrors.ERROR_MATERIAL_INVALID:                 OpenErrorWindow("ERROR_MATERIAL_INVALID");                        break;
            case ApiConstants.RequestErrors.ERROR_NOT_MAX_LEVEL:                    OpenErrorWindow("ERROR_NOT_MAX_LEVEL");                           break;
            case ApiConstants.RequestErrors.ERROR_CARD_MAX_COUNT:                   OpenErrorWindow("ERROR_CARD_MAX_COUNT");                          break;
            case ApiConstants.RequestErrors.ERROR_CARD_EVOL_MATERIAL_LUCK_NOT_ENOUGH: OpenErrorWindow("ERROR_CARD_EVOL_MATERIAL_LUCK_NOT_ENOUGH");   break;
            case ApiConstants.RequestErrors.ERROR_CARD_NO_CHARACTER:                OpenErrorWindow("ERROR_CARD_NO_CHARACTER");                       break;

            // NO_ERROR is listed so a successful result keeps handled true and returns right away.
            // Removing it would send successes past the second switch into the final default,
            // which opens a reset dialog.
            case ApiConstants.RequestErrors.NO_ERROR:
                break;
            default:
                handled = false;
                break;
        }

        if (handled)
        {
            return;
        }
        // Set back to true so the second switch can report its own match; an unlisted value sets
        // it false again in that switch's default.
        handled = true;

        // Second group: user, login, migration, tutorial, lesson, item, deck, shop, friend and
        // gadget errors. Platform, login, session and tutorial mismatches restart the game, and
        // the rest only inform.
        switch(requestError)
        {
            // GameUserManager
            case ApiConstants.RequestErrors.ERROR_USER_DIFF_PLATFORM:                OpenResetWindow("ERROR_USER_DIFF_PLATFORM");               break;
            case ApiConstants.RequestErrors.ERROR_USER_LOGIN_FAILURE:                OpenResetWindow("ERROR_USER_LOGIN_FAILURE");               break;
            case ApiConstants.RequestErrors.ERROR_INVALID_SESSION:	                 OpenResetWindow("ERROR_INVALID_SESSION");                  break;
            // The message key here differs from the enum name, so localization entries must follow
            // this mapping rather than the enum.
            case ApiConstants.RequestErrors.ERROR_INVALID_MIGRATION_CODE:            OpenErrorWindow("ERROR_MIGRATION_ID_INVALID");             break;
            case ApiConstants.RequestErrors.ERROR_MIGRATION_SELF:                    OpenErrorWindow("ERROR_MIGRATION_SELF");                   break;
            case ApiConstants.RequestErrors.ERROR_TUTORIAL_NOT_FINISH:               OpenResetWindow("ERROR_TUTORIAL_NOT_FINISH");              break;
            case ApiConstants.RequestErrors.ERROR_TUTORIAL_IS_FINISH:                OpenResetWindow("ERROR_TUTORIAL_IS_FINISH");               break;
            // View ID and password failures share one message key, so the player is not told which
            // of the two was wrong.
            case ApiConstants.RequestErrors.ERROR_INVALID_MIGRATION_VIEW_ID:         OpenErrorWindow("ERROR_INVALID_MIGRATION_VIEW_ID_OR_PASSWORD"); break;
            case ApiConstants.RequestErrors.ERROR_INVALID_MIGRATION_PASSWORD:        OpenErrorWindow("ERROR_INVALID_MIGRATION_VIEW_ID_OR_PASSWORD"); break;
            case ApiConstants.RequestErrors.ERROR_INVALID_WORD_EMOJI:                OpenErrorWindow("ERROR_INVALID_WORD_EMOJI");                    break;
            case ApiConstants.RequestErrors.ERROR_LESSON_TICKET_IS_USED:             OpenErrorWindow("ERROR_LESSON_TICKET_IS_USED");                 break;
            case ApiConstants.RequestErrors.ERROR_LESSON_TICKET_NOT_FIT_LESSON:      OpenErrorWindow("ERROR_LESSON_TICKET_NOT_FIT_LESSON");          break;
            case ApiConstants.RequestErrors.ERROR_LESSON_TICKET_IS_INVALID:          OpenErrorWindow("ERROR_LESSON_TICKET_IS_INVALID");              break;
            case ApiConstants.RequestErrors.ERROR_LESSON_CHARACTER_IS_INVALID:       OpenErrorWindow("ERROR_LESSON_CHARACTER_IS_INVALID");           break;
            case ApiConstants.RequestErrors.ERROR_LESSON_CHARACTER_IS_IN_LESSON:     OpenErrorWindow("ERROR_LESSON_CHARACTER_IS_IN_LESSON");         break;
            case ApiConstants.RequestErrors.ERROR_LESSON_SLOT_IS_FULL:               OpenErrorWindow("ERROR_LESSON_SLOT_IS_FULL");                   break;
            case ApiConstants.RequestErrors.ERROR_LESSON_TIME_ID_IS_INVALID:         OpenErrorWindow("ERROR_LESSON_TIME_ID_IS_INVALID");             break;
            case ApiConstants.RequestErrors.ERROR_LESSON_STATUS_IS_NOT_VALID:        OpenErrorWindow("ERROR_LESSON_STATUS_IS_NOT_VALID");            break;
            case ApiConstants.RequestErrors.ERROR_LESSON_ITEM_IS_NOT_FOR_LESSON:     OpenErrorWindow("ERROR_LESSON_ITEM_IS_NOT_FOR_LESSON");         break;
            case ApiConstants.RequestErrors.ERROR_LESSON_TICKET_IS_MAX:              OpenErrorWindow(Localization.Get("Dialog_Present_Ticket_Full")); break;

            // GameItemManager
            case ApiConstants.RequestErrors.ERROR_ITEM_ID_FORMAT:                   OpenErrorWindow("ERROR_ITEM_ID_FORMAT");                          break;
            case ApiConstants.RequestErrors.ERROR_ITEM_CAN_NOT_HOLD:                OpenErrorWindow("ERROR_ITEM_CAN_NOT_HOLD");                       break;
            case ApiConstants.RequestErrors.ERROR_ITEM_MAX_STAMINA:                 OpenErrorWindow("ERROR_ITEM_MAX_STAMINA");                        break;
            case ApiConstants.RequestErrors.ERROR_ITEM_NOT_ENOUGH:                  OpenErrorWindow("ERROR_ITEM_NOT_ENOUGH");                         break;
            case ApiConstants.RequestErrors.ERROR_ITEM_PAY_ITEM:                    OpenErrorWindow("ERROR_ITEM_PAY_ITEM");                           break;
            case ApiConstants.RequestErrors.ERROR_ITEM_PAY_ITEM_MAX_LIMIT:          OpenErrorWindow("ERROR_ITEM_PAY_ITEM_MAX_LIMIT");                 break;
            case ApiConstants.RequestErrors.ERROR_ITEM_MAX_LIMIT:                   OpenErrorWindow("ERROR_ITEM_MAX_LIMIT");                          break;

            // GameDeckManager
            case ApiConstants.RequestErrors.ERROR_DECK_SET_CARD_DUPLICATION:        OpenErrorWindow("ERROR_DECK_SET_CARD_DUPLICATION");               break;
            case ApiConstants.RequestErrors.ERROR_DECK_CARD_ID_INVALID:             OpenErrorWindow("ERROR_DECK_CARD_ID_INVALID");                    break;
            case ApiConstants.RequestErrors.ERROR_DECK_SUB_CARD_NUM_LIMIT:          OpenErrorWindow("ERROR_DECK_SUB_CARD_NUM_LIMIT");                 break;
            case ApiConstants.RequestErrors.ERROR_DECK_MAX_COUNT_OVER:              OpenErrorWindow("ERROR_DECK_MAX_COUNT_OVER");                     break;
            case ApiConstants.RequestErrors.ERROR_DECK_ID_INVALID:                  OpenErrorWindow("ERROR_DECK_ID_INVALID");                         break;
            case ApiConstants.RequestErrors.ERROR_DECK_SAME_CHARACTER:              OpenErrorWindow("ERROR_DECK_SAME_CHARACTER");                     break;

            // GameShopManager
            case ApiConstants.RequestErrors.ERROR_SHOP_NUM_INVALID:                 OpenErrorWindow("ERROR_SHOP_NUM_INVALID");                        break;
            case ApiConstants.RequestErrors.ERROR_RECEIPT_INVALID_BUNDLE_ID:        OpenErrorWindow("ERROR_RECEIPT_INVALID_BUNDLE_ID");               break;
            case ApiConstants.RequestErrors.ERROR_RECEIPT_INVALID_USED:             OpenErrorWindow("ERROR_RECEIPT_INVALID_USED");                    break;
            case ApiConstants.RequestErrors.ERROR_RECEIPT_VALID_FAILURE:            OpenErrorWindow("ERROR_RECEIPT_VALID_FAILURE");                   break;
            case ApiConstants.RequestErrors.ERROR_OVER_MAX_LIMIT:                   OpenErrorWindow("ERROR_OVER_MAX_LIMIT");                          break;
            case ApiConstants.RequestErrors.ERROR_SHOP_SYSTEM_CLOSE:                OpenErrorWindow("ERROR_SHOP_SYSTEM_CLOSE");                       break;

            // GameFriend
            case ApiConstants.RequestErrors.ERROR_FRIEND_USER_VIEW_ID_INVALID:      OpenErrorWindow("ERROR_FRIEND_USER_VIEW_ID_INVALID");             break;
            case ApiConstants.RequestErrors.ERROR_FRIEND_USER_NOT_FOLLOW:           OpenErrorWindow("ERROR_FRIEND_USER_NOT_FOLLOW");                  break;
            case ApiConstants.RequestErrors.ERROR_FRIEND_USER_ALREADY_FOLLOW:       OpenErrorWindow("ERROR_FRIEND_USER_ALREADY_FOLLOW");              break;
            case ApiConstants.RequestErrors.ERROR_FRIEND_USER_FOLLOW_MAX_NUM:       OpenErrorWindow("ERROR_FRIEND_USER_FOLLOW_MAX_NUM");              break;
            case ApiConstants.RequestErrors.ERROR_FRIEND_USER_SEARCH_MYSELF:        OpenErrorWindow("ERROR_FRIEND_USER_SEARCH_MYSELF");               break;
            case ApiConstants.RequestErrors.ERROR_FRIEND_USER_FOLLOWER_MAX_NUM:     OpenErrorWindow("ERROR_FRIEND_USER_FOLLOWER_MAX_NUM");            break;

            // GameGadgetManager
            case ApiConstants.RequestErrors.ERROR_GADGET_USER_ID_INVALID:           OpenErrorWindow("ERROR_GADGET_USER_ID_INVALID");                  break;
            case ApiConstants.RequestErrors.ERROR_GADGET_SALE_MAX_NUM:              OpenErrorWindow("ERROR_GADGET_SALE_MAX_NUM");                     break;
            case ApiConstants.RequestErrors.ERROR_GADGET_USING_BY_SUPPORT:          OpenErrorWindow("ERROR_GADGET_USING_BY_SUPPORT");                 break;
            case ApiConstants.RequestErrors.ERROR_GADGET_USING_BY_DECK:             OpenErrorWindow("ERROR_GADGET_USING_BY_DECK");                    break;
            case ApiConstants.RequestErrors.ERROR_GADGET_MAX_COUNT:                 OpenErrorWindow("ERROR_GADGET_MAX_COUNT");                        break;
                
            default:
                handled = false;
                break;
        }

        // A value matched in the second switch ends here.
        if (handled)
        {
            return;
        }

        // No flag follows this switch, because its default takes every value not listed in any of
        // the three. Each code not matched earlier gets its reaction here.
        switch ( requestError )
        {
            // GamePresentManager
            case ApiConstants.RequestErrors.ERROR_PRESENT_ID_DUPLICATE:             OpenErrorWindow("ERROR_PRESENT_ID_DUPLICATE");                   break;
            case ApiConstants.RequestErrors.ERROR_PRESENT_ID_INVALID:               OpenErrorWindow("ERROR_PRESENT_ID_INVALID");                     break;
            case ApiConstants.RequestErrors.ERROR_PRESENT_ALREADY_GOT:              OpenErrorWindow("ERROR_PRESENT_ALREADY_GOT");                    break;

            // GameAchievementManager
            case ApiConstants.RequestErrors.ERROR_ACHIEVE_NOT_UNLOCK:               OpenErrorWindow("ERROR_ACHIEVE_NOT_UNLOCK");                     break;

            // GameChallengeManager
            case ApiConstants.RequestErrors.ERROR_CHALLENGE_INVALID_ID:             OpenErrorWindow("ERROR_CHALLENGE_INVALID_ID");                   break;
            case ApiConstants.RequestErrors.ERROR_CHALLENGE_INVALID_STATUS:         OpenErrorWindow("ERROR_CHALLENGE_INVALID_STATUS");               break;

            // GameGachaManager
            case ApiConstants.RequestErrors.ERROR_GACHA_NOT_OPEN:                   OpenErrorWindow("ERROR_GACHA_NOT_OPEN");                         break;
            // A gacha currency shortage offers a yes/no prompt leading to the shop instead of a
            // plain message.
            case ApiConstants.RequestErrors.ERROR_GACHA_CONSUME_NOT_ENOUGH:         OpenNotEnoughCurrency();                                         break;
            case ApiConstants.RequestErrors.ERROR_GACHA_SYSTEM_CLOSE:               OpenErrorWindow("ERROR_GACHA_SYSTEM_CLOSE");                     break;
            // The tutorial gacha error restarts the game rather than only informing.
            case ApiConstants.RequestErrors.ERROR_GACHA_FOR_TUTORIAL:               OpenResetWindow("ERROR_GACHA_FOR_TUTORIAL");                     break;

            case ApiConstants.RequestErrors.ERROR_OBJECT_SALE_ID_EMPTY:             OpenErrorWindow("ERROR_OBJECT_SALE_ID_EMPTY");                   break;

            case ApiConstants.RequestErrors.ERROR_NG_WORD_CHECK:                    OpenErrorWindow("ERROR_NG_WORD_CHECK");                          break;
            case ApiConstants.RequestErrors.ERROR_STONE_CAN_NOT_EVOL:               OpenErrorWindow("ERROR_STONE_CAN_NOT_EVOL");                     break;
            case ApiConstants.RequestErrors.ERROR_STONE_NOT_ENOUGH:                 OpenErrorWindow("ERROR_STONE_NOT_ENOUGH");                       break;
            case ApiConstants.RequestErrors.ERROR_STONE_MAX_NUM:                    OpenErrorWindow("ERROR_STONE_MAX_NUM");                          break;
            // Client version and user agent rejections restart the game after the player confirms.
            case ApiConstants.RequestErrors.ERROR_CLIENT_VERSION:					OpenResetWindow("ERROR_CLIENT_VERSION");						 break;
            case ApiConstants.RequestErrors.ERROR_USER_AGENT_DENY:					OpenResetWindow("ERROR_USER_AGENT_DENY");						 break;

            case ApiConstants.RequestErrors.WARNING_TICKET_FULL:                OpenErrorWindow("WARNING_TICKET_FULL");                    break;

            case ApiConstants.RequestErrors.ERROR_TEST_ERROR:                       OpenErrorWindow("ERROR_TEST");                         break;

            // This is the only case that passes the result data on, for GoTo_Maintenance to
            // inspect.
            case ApiConstants.RequestErrors.MAINTENANCE:                            GoTo_Maintenance(data);                                break;

            case ApiConstants.RequestErrors.ERROR_SOCIAL_ACCOUNT_IS_USED:            OpenErrorWindow("ERROR_SOCIAL_ACCOUNT_IS_USED"); break;

            default:
                // Fallback: the enum name is used as the message key when Localization has an
                // entry for it, otherwise the generic key is used. Example: a code named ERROR_X
                // with an ERROR_X entry shows that text, and without the entry the player sees the
                // ERROR_UNKNOWN text. Either way, confirming resets the game.
                string locKey = "ERROR_UNKNOWN";
                if ( Localization.Exists( requestError.ToString() ) )
                {
                    locKey = requestError.ToString();
                }
                OpenResetWindow( locKey );
                break;
        }
    }

    private void GoTo_Maintenance(Hashtable result)
    {
        // result must be non-null here, since ContainsKey is called on it directly.
        if(result.ContainsKey("maintenance"))
        {
            // The entry is cast to Hashtable, so a value of another type throws
            // InvalidCastException before anything is loaded.
            Hashtable table = (Hashtable)result["maintenance"];
            MonoSingleton<WebModelData>.GetInstance.CurrentMaintenanceInfo.LoadData(table);

            // When the loaded info marks the user as admin, it is cleared and the method returns,
            // so the maintenance scene is skipped.
            if(MonoSingleton<WebModelData>.GetInstance.CurrentMaintenanceInfo.isAdmin)
            {
                MonoSingleton<WebModelData>.GetInstance.CurrentMaintenanceInfo.Reset();
                return;
            }
        }

        // Reached both when result has no maintenance entry and when the loaded info is not admin.
        WorldManager.ForceLoadLevel("MaintenanceScene", true);
    }

    //===================================================
    // functions.
    //===================================================
    private void OpenErrorWindow(string locKey)
    {
        // Shows the localized text for locKey with an OK button and a null callback, so closing it
        // leaves the current scene in place.
        DialogManager.OpenDialog_OK(Localization.Get(locKey), null, true);
    }

    private void OpenNotEnoughCurrency()
    {
        // A fixed Japanese question is appended to the localized gacha text instead of a localized
        // one. The YES callback is the shop dialog opener, and the NO callback is null.
        string text = Localization.Get( "ERROR_GACHA_CONSUME_NOT_ENOUGH" ) + "購入しますか？";
        DialogManager.OpenDialog_YESNO(text, DialogManager.OpenDialog_Shop, null);
    }

    private void OpenResetWindow(string locKey)
    {
        // The same dialog as OpenErrorWindow, but with resetGame as the callback, so confirming
        // restarts through ResetSceneController.
        DialogManager.OpenDialog_OK(Localization.Get(locKey), resetGame, true);
    }

    private void resetGame ()
    {
        // In this class it is used only as the OK callback of OpenResetWindow.
        ResetSceneController.ResetGame();
    }
}
