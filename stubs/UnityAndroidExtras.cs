// Stand-in for the UnityAndroidExtras plug-in: toasts and dialogs are printed, and the host presses
// the open dialog's buttons, which raises the plug-in's events.
using System;
using UnityEngine;

public class UnityAndroidExtras
{
    public static readonly UnityAndroidExtras instance = new UnityAndroidExtras();
    public static event Action onAlertViewButtonClicked;
    public static event Action onAlertViewNegativeButtonClicked;
    bool dialogOpen;

    public void Init()
    {
        Debug.Log("[android] extras ready");
    }

    public void makeToast(string text, int duration)
    {
        Debug.Log("[toast] " + text);
    }

    public void alert(string message, string okText)
    {
        dialogOpen = true;
        Debug.Log("[dialog] " + message + " [" + okText + "]");
    }

    public void alert(string message, string okText, string cancelText)
    {
        dialogOpen = true;
        Debug.Log("[dialog] " + message + " [" + okText + "] [" + cancelText + "]");
    }

    /// <summary>The player's tap on the open dialog's positive or negative button.</summary>
    public void pressAlertButton(bool positive)
    {
        if (!dialogOpen)
        {
            Debug.Log("[dialog] none open");
            return;
        }
        dialogOpen = false;
        if (positive)
        {
            onAlertViewButtonClicked?.Invoke();
        }
        else
        {
            onAlertViewNegativeButtonClicked?.Invoke();
        }
    }
}
