/// <summary>
/// Collection view specialised for skin items.
/// </summary>
public class SkinCollectionView : CollectionView<SkinItem>
{
    /// <summary>
    /// The locked skins whose unlock task is done: the player has the stars they cost.
    /// </summary>
    public GameSkinItemBase[] GetValueTaskFinishedSkins()
    {
        return System.Array.FindAll(GetComponentsInChildren<GameSkinItemBase>(true),
            skin => skin.SkinLockState == GameSkinItemBase.LockState.Locked && PlayerWarehouse.PlayerMoney >= skin.price);
    }
}
