using UnityEngine;
using MadLevelManager;

/// <summary>
/// The player's saved progress: coins, the chosen bike and the level being played.
/// </summary>
public static class PlayerData {

    public static int GetCurrency()
    {
        return PlayerPrefs.GetInt("Currency");
    }

    public static void AddCurrency(int amount)
    {
        PlayerPrefs.SetInt("Currency", GetCurrency() + amount);
    }

    public static void DeductCurrency(int amount)
    {
        PlayerPrefs.SetInt("Currency", GetCurrency() - amount);
    }

    /// <summary>
    /// The bike that Purchase.PlayLevel saved.
    /// </summary>
    public static int GetPlayerIndex()
    {
        return PlayerPrefs.GetInt("CurrentVehicle");
    }

    /// <summary>
    /// Each level of the level select configuration carries its zero-based index as its arguments.
    /// </summary>
    public static int GetLevelIndex()
    {
        return int.Parse(MadLevel.arguments);
    }
}
