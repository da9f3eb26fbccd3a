/*
 * Builds the options dialog, where background music, sound effects and voice each have an on/off
 * toggle and the graphics quality level can be stepped up or down. OpenDialog reads the current
 * volumes and quality level, sets which buttons show or can be pressed, and only then opens the
 * dialog. Each toggle is two buttons with only one visible at a time, and each tap writes a new
 * volume to SoundManager and redraws the pair. The quality buttons pass a level to
 * ApplicationManager and then read the level back from QualitySettings, so nowQuarity always comes
 * from the engine.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialodOptionController : ADialog
{
    /// <summary>
    /// A toggle is two buttons: button_off shows while the volume is 0, and button_on shows for any
    /// other value.
    /// </summary>
    [Serializable]
    private class SoundSetting
    {
        public Button button_on;
        public Button button_off;
    }

    /// <summary>
    /// Holds the label that shows the current quality name and the buttons that step the level up
    /// or down.
    /// </summary>
    [Serializable]
    private class QualitySetting
    {
        public Text currentQuarity;
        public Button button_plus;
        public Button button_minus;
    }

    [SerializeField]
    private SoundSetting BGMSetting;
    [SerializeField]
    private SoundSetting SESetting;
    [SerializeField]
    private SoundSetting VoiceSetting;

    [SerializeField]
    private QualitySetting quaritySetting;

    /// <summary>
    /// Cached index into QualitySettings.names, updated only by SetQualitySetting.
    /// </summary>
    private int nowQuarity;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }    

    /// <summary>
    /// The setup methods run before Open so the dialog never appears with stale button states.
    /// </summary>
    public void OpenDialog()
    {
        SetBGMSetting();

        SetSESeting();

        SetVoiceSeting();

        SetQualitySetting();

        Open();
    }

    public override void Close()
    {
        base.Close();
    }

    public void OnTap_Button()
    {
        this.Close();
    }
    
    /// <summary>
    /// Any volume other than exactly 0 counts as on, so a partial volume such as 0.5 shows the on
    /// button, and tapping it mutes to 0.
    /// </summary>
    private void SetBGMSetting()
    {
        Action<float> SetButton = delegate (float volume)
        {
            BGMSetting.button_off.gameObject.SetActive(volume == 0);
            BGMSetting.button_on.gameObject.SetActive(volume != 0);
        };

        SetButton(SoundManager.GetInstance.BGMVolume);

        // The listeners are cleared first because OpenDialog can run many times; without this,
        // each open would add another handler and one tap would run it again for every earlier
        // open.
        BGMSetting.button_off.onClick.RemoveAllListeners();
        BGMSetting.button_off.onClick.AddListener(() =>
        {
            SoundManager.GetInstance.BGMVolume = 1;
            SetButton(SoundManager.GetInstance.BGMVolume);
            SoundManager.PlayCommonSE(Constants.UISEType.Validate);
        });

        BGMSetting.button_on.onClick.RemoveAllListeners();
        BGMSetting.button_on.onClick.AddListener(() =>
        {
            SoundManager.GetInstance.BGMVolume = 0;
            SetButton(SoundManager.GetInstance.BGMVolume);
            SoundManager.PlayCommonSE(Constants.UISEType.Validate);
        });
    }

    private void SetSESeting()
    {
        Action<float> SetButton = delegate (float volume)
        {
            SESetting.button_off.gameObject.SetActive(volume == 0);
            SESetting.button_on.gameObject.SetActive(volume != 0);
        };

        SetButton(SoundManager.GetInstance.SEVolume);

        SESetting.button_off.onClick.RemoveAllListeners();
        SESetting.button_off.onClick.AddListener(() =>
        {
            SoundManager.GetInstance.SEVolume = 1;
            SetButton(SoundManager.GetInstance.SEVolume);
            SoundManager.PlayCommonSE(Constants.UISEType.Validate);
        });

        SESetting.button_on.onClick.RemoveAllListeners();
        // Here the confirmation sound plays before SEVolume is set to 0, while in the BGM handler
        // it plays after the volume change.
        SESetting.button_on.onClick.AddListener(() =>
        {
            SoundManager.PlayCommonSE(Constants.UISEType.Validate);
            SoundManager.GetInstance.SEVolume = 0;
            SetButton(SoundManager.GetInstance.SEVolume);
        });
    }

    private void SetVoiceSeting()
    {
        Action<float> SetButton = delegate (float volume)
        {
            VoiceSetting.button_off.gameObject.SetActive(volume == 0);
            VoiceSetting.button_on.gameObject.SetActive(volume != 0);
        };

        SetButton(SoundManager.GetInstance.VoiceVolume);

        VoiceSetting.button_off.onClick.RemoveAllListeners();
        VoiceSetting.button_off.onClick.AddListener(() =>
        {
            SoundManager.GetInstance.VoiceVolume = 1;
            SetButton(SoundManager.GetInstance.VoiceVolume);
            SoundManager.PlayCommonSE(Constants.UISEType.Validate);
        });

        VoiceSetting.button_on.onClick.RemoveAllListeners();
        VoiceSetting.button_on.onClick.AddListener(() =>
        {
            SoundManager.PlayCommonSE(Constants.UISEType.Validate);
            SoundManager.GetInstance.VoiceVolume = 0;
            SetButton(SoundManager.GetInstance.VoiceVolume);
        });
    }

    private void SetQualitySetting()
    {
        nowQuarity = QualitySettings.GetQualityLevel();
        quaritySetting.currentQuarity.text = Localization.Get($"QualitySetting_{QualitySettings.names[nowQuarity]}");
        // With six levels (indices 0 to 5), level 5 disables plus and level 0 disables minus.
        quaritySetting.button_plus.interactable = (nowQuarity + 1) < QualitySettings.names.Length;
        quaritySetting.button_minus.interactable = (nowQuarity - 1) >= 0;
    }

    public void OnClickPlus()
    {
        // The clamp keeps the index inside the names array: at the top level of six, 5 + 1 = 6
        // becomes 5.
        int index = Mathf.Clamp(nowQuarity + 1, 0, QualitySettings.names.Length - 1);
        ApplicationManager.GetInstance.SetQualitySetting(index);
        // The label and buttons are refreshed from the level the engine now reports, not from the
        // index that was just requested.
        SetQualitySetting();
    }

    public void OnClickMinus()
    {
        int index = Mathf.Clamp(nowQuarity - 1, 0, QualitySettings.names.Length - 1);
        ApplicationManager.GetInstance.SetQualitySetting(index);
        SetQualitySetting();
    }
}
