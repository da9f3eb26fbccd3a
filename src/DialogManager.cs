using System;
using UnityEngine;

/// <summary>
/// Opens the game's common dialogs, the hidden children of the manager's object.
/// </summary>
public class DialogManager : MonoSingleton<DialogManager>
{
	public DialogOKController OKController;
	public DialogYESNOController YESNOController;
	public DialogLoadingIconController LoadingIconController;
	public DialogStaminaController StaminaController;
	public DialogOKController ShopController;
	public DialogOKController LoginBonusController;
	public DialogCardDetailController CardDetailController;
	public DialogGadgetDetailController GadgetDetailController;
	public DialogInventorySortController InventorySortController;
	public DialogAgeConfirmationController AgeConfirmationController;
	public DialogAgreementController ShopUnderageController;

	/// <summary>
	/// Younger buyers confirm first that they may buy.
	/// </summary>
	private const int ShopAdultAge = 18;

	private int loadingIconCount;

	public static void OpenDialog_OK(string content, Action onOK)
	{
		OpenDialog_OK(content, onOK, false);
	}

	/// <summary>
	/// An error message gets the error title.
	/// </summary>
	public static void OpenDialog_OK(string content, Action onOK, bool isError)
	{
		string title = isError ? Localization.Get("Dialog_Error_Title") : string.Empty;
		GetInstance.OKController.OpenDialog(title, content, onOK);
	}

	public static void CloseDialog_OK()
	{
		if (GetInstance.OKController.IsOpen)
		{
			GetInstance.OKController.Close();
		}
	}

	public static void OpenDialog_YESNO(string content, Action onYES, Action onNO)
	{
		OpenDialog_YESNO(string.Empty, content, onYES, onNO);
	}

	public static void OpenDialog_YESNO(string title, string content, Action onYES, Action onNO)
	{
		GetInstance.YESNOController.OpenDialog(title, content, Localization.Get("Dialog_YES"), Localization.Get("Dialog_NO"), onYES, onNO);
	}

	/// <summary>
	/// The icon stays up until every opening has been closed.
	/// </summary>
	public static void OpenDialog_LoadingIcon()
	{
		if (GetInstance.loadingIconCount++ == 0)
		{
			GetInstance.LoadingIconController.Open();
		}
	}

	public static void CloseDialog_LoadingIcon()
	{
		if (GetInstance.loadingIconCount > 0 && --GetInstance.loadingIconCount == 0)
		{
			GetInstance.LoadingIconController.Close();
		}
	}

	public static void OpenDialog_Stamina(DialogStaminaController.StaminaMode mode)
	{
		GetInstance.StaminaController.OpenDialog(mode);
	}

	/// <summary>
	/// The shop, with the purchase currency the user holds; it asks the birthday when none is kept,
	/// and a minor confirms first.
	/// </summary>
	public static void OpenDialog_Shop()
	{
		int age;
		if (!DialogAgeConfirmationController.GetAgeFromBirthdayInput(PlayerPrefsHelper.GetBirthday(), out age))
		{
			GetInstance.AgeConfirmationController.Open(OpenDialog_Shop, null);
		}
		else if (age < ShopAdultAge)
		{
			GetInstance.ShopUnderageController.Open_ShopUnderageConfirmation(OpenShop, null);
		}
		else
		{
			OpenShop();
		}
	}

	private static void OpenShop()
	{
		int count = MonoSingleton<WebModelData>.GetInstance.UserInfos.GetTotalPurchaseItemCount();
		GetInstance.ShopController.OpenDialog(Localization.Get("Dialog_Shop_Title"), string.Format(Localization.Get("Dialog_Shop_Content"), count), null);
	}

	/// <summary>
	/// The login bonus of the day, from the user's login counts.
	/// </summary>
	public static void OpenDialog_LoginBonus()
	{
		var login = MonoSingleton<WebModelData>.GetInstance.UserInfos.login;
		GetInstance.LoginBonusController.OpenDialog(Localization.Get("Dialog_LoginBonus_Title"), string.Format(Localization.Get("Dialog_LoginBonus_Content"), login.total_cnt, login.continue_cnt), null);
	}

	public static void OpenDialog_CardDetails(Models.UserCard card, bool isNew, bool showStatus)
	{
		GetInstance.CardDetailController.OpenDialog(card, isNew, showStatus);
	}

	public static void OpenDialog_GadgetDetails(Models.UserGadget gadget, bool isNew, bool showStatus)
	{
		GetInstance.GadgetDetailController.OpenDialog(gadget, isNew, showStatus);
	}
}
