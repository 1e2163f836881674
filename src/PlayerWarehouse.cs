/*
 * Exposes persistent player totals and unlocked skins as static properties. Numeric values go
 * through PlayerAssetsCenter under fixed keys. The best-score and best-combo setters write only
 * when the new value exceeds the stored one. The unlocked-skin set is read once from
 * PlayerSettingRW and cached for the process; each unlock adds to it and writes the whole set
 * back.
 */
using System.Collections.Generic;

public class PlayerWarehouse 
{
    public static int PlayerMoney
    {
        get 
        {
            return PlayerAssetsCenter.GetPlayerItem("PlayerMoney");
        }
        set 
        {
            PlayerAssetsCenter.SetPlayerItem("PlayerMoney", value);
        }
    }

    public static int BestScoreRecord
    {
        get 
        {
            return PlayerAssetsCenter.GetPlayerItem("BestScoreRecord");
        }
        set 
        {
            // For example, with 50 stored, assigning 40 leaves 50 while assigning 60 stores 60.
            if(value > BestScoreRecord)
            {
                PlayerAssetsCenter.SetPlayerItem("BestScoreRecord", value);
            }
        }
    }

    public static int BestComboRecord
    {
        get 
        {
            return PlayerAssetsCenter.GetPlayerItem("BestComboRecord");
        }
        set 
        {
            if(value > BestComboRecord)
            {
                PlayerAssetsCenter.SetPlayerItem("BestComboRecord", value);
            }
        }
    }

    public static int PlayerTotalScore
    {
        get 
        {
            return PlayerAssetsCenter.GetPlayerItem("PlayerTotalScore");
        }
        set 
        {
            PlayerAssetsCenter.SetPlayerItem("PlayerTotalScore", value);
        }
    }

    public static int TotalGamePlayRounds
    {
        get 
        {
            return PlayerAssetsCenter.GetPlayerItem("TotalGamePlayRounds");
        }
        set 
        {
            PlayerAssetsCenter.SetPlayerItem("TotalGamePlayRounds", value);
        }
    }

    static HashSet<string> _unlockedSkinItems;
    public static HashSet<string> UnlockedSkinItems
    {
        get
        {
            if(_unlockedSkinItems == null)
            {
                var itemsString = PlayerSettingRW.GetPlayerString ("UnlockedSkinItems");
                if(!string.IsNullOrEmpty(itemsString))
                {
                    // Splits on either ';' or ',', while saving joins with ';' only. Adjacent
                    // separators yield an empty entry in the set.
                    var items = itemsString.Split(";,".ToCharArray());
                    _unlockedSkinItems = new HashSet<string>(items);
                }
                else
                {
                    _unlockedSkinItems = new HashSet<string>();
                }
            }

            return _unlockedSkinItems;
        }
    }

    public static bool IsSkinUnlocked(string skinName)
    {
        return UnlockedSkinItems.Contains (skinName);
    }

    public static void UnlockItemSkin(string skinName)
    {
        // Adding a name already present changes nothing, but the set is still written back.
        UnlockedSkinItems.Add (skinName);

        var skinItems = new List<string> ();
        foreach (var item in UnlockedSkinItems) {
            skinItems.Add (item);
        }
        PlayerSettingRW.SetPlayerValue ("UnlockedSkinItems", string.Join(";", skinItems.ToArray()));
    }
}
