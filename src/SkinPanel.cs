using System;
using UnityEngine;

/// <summary>
/// The skins panel: ball skins and stage skins; a click on a locked skin is told to
/// onLockedSkinItemClick.
/// </summary>
public class SkinPanel : MonoBehaviour
{
    public Transform ballsContent;
    public Transform stagesContent;

    public event Action<SkinPanel, GameSkinItemBase> onLockedSkinItemClick;

    private Action onClosed;

    public SkinCollectionView BallSkins
    {
        get { return ballsContent.GetComponent<SkinCollectionView>(); }
    }

    public SkinCollectionView StageSkins
    {
        get { return stagesContent.GetComponent<SkinCollectionView>(); }
    }

    public void ShowPanel(Action onClosed)
    {
        this.onClosed = onClosed;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the panel, then calls the callback given to ShowPanel once.
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);

        var callback = onClosed;
        onClosed = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void LockedSkinItemClicked(GameSkinItemBase skinItem)
    {
        if (onLockedSkinItemClick != null)
        {
            onLockedSkinItemClick(this, skinItem);
        }
    }
}
