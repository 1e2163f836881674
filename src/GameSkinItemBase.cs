using UnityEngine;

/// <summary>
/// A skin: its prefab, its price in stars and its lock state. A free skin, or one listed in the
/// player's unlocked skins, is unlocked.
/// </summary>
public class GameSkinItemBase : MonoBehaviour
{
    public enum LockState
    {
        Locked,
        Unlocked
    }

    [SerializeField]
    private GameObject skinPrefab;

    [SerializeField]
    private string skinLockInfo;

    public int price;

    public GameObject SkinPrefab
    {
        get { return skinPrefab; }
    }

    public string SkinLockInfo
    {
        get { return skinLockInfo; }
    }

    public LockState SkinLockState
    {
        get
        {
            return price <= 0 || PlayerWarehouse.IsSkinUnlocked(skinPrefab.name) ? LockState.Unlocked : LockState.Locked;
        }
        set
        {
            if (value == LockState.Unlocked)
            {
                PlayerWarehouse.UnlockItemSkin(skinPrefab.name);
            }
            Refresh();
        }
    }

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        BroadcastMessage("OnRefresh", this, SendMessageOptions.DontRequireReceiver);
    }
}
