/*
 * Abstract bridge that a game subclasses to answer item counts, levels and names, game progress,
 * package data and a currency confirmation dialog, all reached through the static Instance.
 */
using System;

/// <summary>
/// The game's side of the inventory: UInnerDataManager forwards every item query here.
/// </summary>
public abstract class UDataSupport
{
    /// <summary>
    /// Anyone can set it, and it is null until set, so callers that reach it earlier get null.
    /// </summary>
    public static UDataSupport Instance { get; set; }

    public abstract int GetItemCount(int itemId);
    public abstract bool UseItemCount(int itemId, int useCount);
    public abstract void AddItemCount(int itemId, int addCount);
    public abstract int GetItemLevel(int itemId);
    public abstract void UpgradeItemLevel(int itemId, int levelUp);
    public abstract string GetItemName(int itemId);
    public abstract int CurrentGameLevel { get; }
    public abstract int PassedGameLevel { get; }
    public abstract bool IsGaming { get; }
    public abstract void OpenLevel(int levelTo);
    public abstract string GetPakcageData();
    public abstract void ShowCurrencyConfirmDialog(int itemId, int count, int chargeId, float moeny, string message, Action<bool> callback);
}
