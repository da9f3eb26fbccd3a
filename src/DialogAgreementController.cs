using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reuses the yes/no dialog for two agreement prompts that differ only in their localized text.
/// Each Open method fills the extra bottom text and link label, then passes the title, content and
/// button labels to the base OpenDialog along with the caller's callbacks.
/// </summary>
public class DialogAgreementController : DialogYESNOController
{
    public Text BottomText;
    public Text LinkText;

    public void Open_Agreement(System.Action onTapYES, System.Action onTapNO)
    {
        string title = Localization.Get("Dialog_Agreement_Title");
        string content = Localization.Get("Dialog_Agreement_Content_1");

        // These two labels belong to this subclass, so they are set here rather than passed on to
        // OpenDialog.
        BottomText.text = Localization.Get("Dialog_Agreement_Content_2");
        LinkText.text = Localization.Get("Dialog_Agreement_ContractButton");
               
        string ButtonYesText = Localization.Get("Dialog_Agreement_ButtonYES");
        string ButtonNoText = Localization.Get("Dialog_Agreement_ButtonNO");

        this.OpenDialog(title, content, ButtonYesText, ButtonNoText,
            onTapYES, onTapNO
        );
    }

    public void Open_ShopUnderageConfirmation(System.Action onTapYES, System.Action onTapNO)
    {
        string title = Localization.Get("Dialog_ShopUnderage_Title");
        string content = Localization.Get("Dialog_ShopUnderage_Content_1");

        BottomText.text = Localization.Get("Dialog_ShopUnderage_Content_2");
        LinkText.text = Localization.Get("Dialog_ShopUnderage_ContractButton");

        string ButtonYesText = Localization.Get("Dialog_ShopUnderage_ButtonYES");
        string ButtonNoText = Localization.Get("Dialog_ShopUnderage_ButtonNO");

        this.OpenDialog(title, content, ButtonYesText, ButtonNoText,
            onTapYES, onTapNO
        );
    }

    /// <summary>
    /// The link opens the terms of service URL in both variants, including the shop underage
    /// prompt.
    /// </summary>
    public void OnTap_AgreementButton()
    {
        Application.OpenURL(GameConfig.URLs.URL_TERMS_OF_SERVICE);
    }
}
