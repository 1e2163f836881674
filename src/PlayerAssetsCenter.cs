using System;

/// <summary>
/// The player's counted items (money, records), kept in the settings; every change is told to
/// playerAssetChanged.
/// </summary>
public class PlayerAssetsCenter
{
    static readonly PlayerAssetsCenter center = new PlayerAssetsCenter();

    public static event Action<PlayerAssetsCenter, string, int, int> playerAssetChanged;

    public static int GetPlayerItem(string itemName)
    {
        return PlayerSettingRW.GetPlayerIntValue(itemName);
    }

    public static void SetPlayerItem(string itemName, int value)
    {
        var originValue = GetPlayerItem(itemName);
        PlayerSettingRW.SetPlayerValue(itemName, value);

        if (playerAssetChanged != null)
        {
            playerAssetChanged(center, itemName, originValue, value);
        }
    }
}
