using UnityEngine;

/// <summary>
/// Links out of the game for BackManager.
/// </summary>
public static class AndroidModel
{
    public static void AdNopLinker(string url)
    {
        Application.OpenURL(url);
    }
}
