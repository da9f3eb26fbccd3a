using System;
using UnityEngine;

/// <summary>
/// Opens the game's common dialogs. Each dialog missing from the manager's object is made on
/// Awake as a hidden child.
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

	protected override void Awake()
	{
		base.Awake();
		if (this.IsMarkedForDestroy) { return; }

		this.OKController = this.MakeDialog(this.OKController, "DialogOK");
		this.YESNOController = this.MakeDialog(this.YESNOController, "DialogYESNO");
		this.LoadingIconController = this.MakeDialog(this.LoadingIconController, "DialogLoadingIcon");
		this.StaminaController = this.MakeDialog(this.StaminaController, "DialogStamina");
		this.ShopController = this.MakeDialog(this.ShopController, "DialogShop");
		this.LoginBonusController = this.MakeDialog(this.LoginBonusController, "DialogLoginBonus");
		this.CardDetailController = this.MakeDialog(this.CardDetailController, "DialogCardDetail");
		this.GadgetDetailController = this.MakeDialog(this.GadgetDetailController, "DialogGadgetDetail");
		this.InventorySortController = this.MakeDialog(this.InventorySortController, "DialogInventorySort");
		this.AgeConfirmationController = this.MakeDialog(this.AgeConfirmationController, "DialogAgeConfirmation");
		this.ShopUnderageController = this.MakeDialog(this.ShopUnderageController, "DialogShopUnderage");
	}

	private T MakeDialog<T>(T dialog, string dialogName) where T : ADialog
	{
		if (dialog != null) { return dialog; }
		var dialogObject = new GameObject(dialogName);
		dialogObject.transform.SetParent(this.transform, false);
		return dialogObject.AddComponent<T>();
	}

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
