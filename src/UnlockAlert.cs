/// <summary>
/// Asks to unlock a skin for its price; confirming spends the stars and unlocks it when the
/// player has them.
/// </summary>
public class UnlockAlert : AlertPanel
{
    public void ShowAlert(GameSkinItemBase skinItem)
    {
        var tips = string.Format("UnlockSkinTips".GetLocalizedString(), skinItem.price);

        ShowAlert(skinItem.SkinPrefab, "UnlockSkinTitle".GetLocalizedString(), tips, "UnlockSkinConfirm".GetLocalizedString(), delegate()
            {
                if (PlayerWarehouse.PlayerMoney >= skinItem.price)
                {
                    PlayerWarehouse.PlayerMoney -= skinItem.price;
                    skinItem.SkinLockState = GameSkinItemBase.LockState.Unlocked;
                }
            });
    }
}
