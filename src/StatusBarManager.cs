using UnityEngine;
using System;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

public static class StatusBarManager
{
    public enum StatusBarAnims
    {
        None = 0,
        Fade = 1,
        Slide = 2
    }

    public enum StatusBarStyles
    {
        Default = 0,
        LightContent = 1,
        BlackTranslucent = 2,
        BlackOpaque = 3
    }

    public static event System.Action OnStatusBarVisibilityChange;
    public static bool IsVisible { get; private set; }

    public static void Show(bool isShow)
    {
        Show(isShow, StatusBarStyles.LightContent, StatusBarAnims.Fade);
    }
    public static void Show(bool isShow, StatusBarStyles style, StatusBarAnims anim)
    {
        IsVisible = isShow;
        SetStyle(style);
        SetAnim(anim);
        if (OnStatusBarVisibilityChange != null)
        {
            OnStatusBarVisibilityChange();
        }
    }

    public static void SetStyle(StatusBarStyles style)
    {
    }
    public static void SetAnim(StatusBarAnims anim)
    {
    }
}
