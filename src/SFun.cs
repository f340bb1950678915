using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers the scripts share: finding objects by name up and down the hierarchy, colours from hex
/// strings and the connectivity check.
/// </summary>
public static class SFun
{
    /// <summary>
    /// The first descendant with that name at any depth, inactive ones included, searched child by
    /// child in order; null when there is none.
    /// </summary>
    public static GameObject getChildGameObject(this GameObject parent, string name)
    {
        foreach (Transform child in parent.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = child.gameObject.getChildGameObject(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The ancestor at that level: 0 is the direct parent, 1 its parent, and so on.
    /// </summary>
    public static GameObject getParentGameObject(this GameObject child, int level)
    {
        Transform parent = child.transform.parent;
        for (int i = 0; i < level; i++)
        {
            parent = parent.parent;
        }
        return parent.gameObject;
    }

    /// <summary>
    /// "RRGGBBAA", for example "FF000080" is red at half alpha.
    /// </summary>
    public static Color HexToColor(this string hex)
    {
        byte r = Convert.ToByte(hex.Substring(0, 2), 16);
        byte g = Convert.ToByte(hex.Substring(2, 2), 16);
        byte b = Convert.ToByte(hex.Substring(4, 2), 16);
        byte a = Convert.ToByte(hex.Substring(6, 2), 16);
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// Reports on the next frame whether the device can reach the internet.
    /// </summary>
    public static IEnumerator checkInternetConnection(Action<bool> action)
    {
        yield return null;
        action(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
