using UnityEngine;

/// <summary>
/// A cell of the skins panel.
/// </summary>
public class SkinItem : MonoBehaviour
{
    /// <summary>
    /// A locked skin goes to the panel's unlock handler; an unlocked one is selected.
    /// </summary>
    public void OnClick()
    {
        var skin = GetComponent<GameSkinItemBase>();

        if (skin.SkinLockState == GameSkinItemBase.LockState.Locked)
        {
            GetComponentInParent<SkinPanel>().LockedSkinItemClicked(skin);
        }
        else
        {
            GetComponentInParent<SkinCollectionView>().SelectItem(this);
        }
    }
}
