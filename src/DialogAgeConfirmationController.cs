/*
 * Shows an age check in which the player enters a birthday as eight digits, year then month then
 * day. The static helpers check the text, parse it, and work out an age from the server's current
 * time. Tapping YES first opens a second yes/no dialog, and only its yes runs the checks. Input
 * that passes is saved through PlayerPrefsHelper before the caller's callback runs and the dialog
 * closes. NO and Escape both run the caller's NO callback and close.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DialogAgeConfirmationController : ADialog
{
    public InputField BirthdayInput;
    public Button YESButton;
    public Button NOButton;

    private const string DefaultString = "yyyyMMdd";

    private Action OnTapYES;
    private Action OnTapNO;

    private const int MinAge = 0;
    private const int MaxAge = 120;

    protected override void Awake()
    {
        YESButton.onClick.AddListener(OnTap_Yes);
        NOButton.onClick.AddListener(OnTap_NO);
        // The field accepts no more characters than the format has, which is eight.
        BirthdayInput.characterLimit = DefaultString.Length;
        
        base.Awake();
    }

    public static bool GetDatetimeForBirthdayInput(string birthdayInput, out DateTime result)
    {
        // The out parameter must be assigned before the call, and the parser also leaves it at
        // MinValue when parsing fails.
        result = DateTime.MinValue;

        // The invariant culture reads the year in the Gregorian calendar whatever the device's
        // culture and its calendar.
        var isParse = DateTime.TryParseExact(
            birthdayInput, 
            DefaultString, 
            System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.None, 
            out result);

        return isParse;
    }

    /// <summary>
    /// 8자리 + 0~9의 문자
    /// </summary>
    public static bool ConfirmBirthdayInput(string birthdayInput)
    {
        // Length and digit checks run before parsing, so text such as 2000-1-1 is rejected here
        // and never reaches the parser.
        var lengthParse = (birthdayInput.Length == DefaultString.Length);
        var numberParse = birthdayInput.All(c => c >= '0' && c <= '9');
        var parse = false;

        if (lengthParse && numberParse)
        {
            var birth = DateTime.MinValue;
            parse = GetDatetimeForBirthdayInput(birthdayInput, out birth);
        }

        return parse;
    }

    public static bool GetAgeFromBirthdayInput(string birthdayInput, out int age)
    {
        age = (int)MinAge;
        var parse = ConfirmBirthdayInput(birthdayInput);

        if (parse)
        {
            // birthday
            var birth = DateTime.MinValue;
            parse = GetDatetimeForBirthdayInput(birthdayInput, out birth);

            if (parse)
            {
                var now = ApiManager.GetCurrentServerTime();
                // The year difference is one too high until this year's birthday has passed.
                // Example: born in June of year Y, with the server time in March of Y+24, the
                // offset is 24, and now minus 24 years is March of Y, which is earlier than the
                // birth, so the age is 23.
                var offsetYear = now.Year - birth.Year;

                if (birth > now.AddYears(-offsetYear))
                    --offsetYear;

                age = offsetYear;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The callbacks are stored before the dialog opens so that the YES and NO handlers can call
    /// them later.
    /// </summary>
    public void Open(Action onTapYES, Action onTapNO)
    {
        OnTapYES = onTapYES;
        OnTapNO = onTapNO;

        base.Open();
    }

    public void OnTap_Yes()
    {
        DialogManager.OpenDialog_YESNO(Localization.Get("Dialog_Birthday_Confirm_Title"),
        Localization.Get("Dialog_Birthday_Check"),
        OnTap_YES_Play,
        null
        );
    }

    public void OnTap_YES_Play()
    {
        var birthdayInput = BirthdayInput.text;
        var confirmBirthday = ConfirmBirthdayInput(birthdayInput);

        if (!confirmBirthday)
        {
            DialogManager.OpenDialog_OK(Localization.Get("Dialog_Birthday_Invalid"), null);
            return;
        }

        int age = 0;
        confirmBirthday = GetAgeFromBirthdayInput(birthdayInput, out age);

        if (!confirmBirthday)
        {
            DialogManager.OpenDialog_OK(Localization.Get("Dialog_Birthday_Invalid"), null);
            return;
        }

        // An age of 0 or less means the birthday is less than a year before the server time, or
        // after it.
        if (age <= 0)
        {
            DialogManager.OpenDialog_OK(Localization.Get("Dialog_Birthday_TooYoung"), null);
            return;
        }

        // MaxAge is exclusive, so an age of exactly 120 is rejected.
        if (age >= MaxAge)
        {
            DialogManager.OpenDialog_OK(Localization.Get("Dialog_Birthday_TooOld"), null);
            return;
        }

        if (confirmBirthday)
        {
            // The birthday is saved before the callback runs.
            PlayerPrefsHelper.SetBirthday(birthdayInput);

            OnTapYES?.Invoke();

            Close();
        }
    }

    public void OnTap_NO()
    {
        OnTapNO?.Invoke();

        Close();
    }

    public override void OnEscape()
    {
        this.OnTap_NO();
    }
}
