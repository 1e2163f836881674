/*
 * Keeps a UI Text showing the player's money. It refreshes on enable and on every asset change
 * named PlayerMoney, and unsubscribes on disable so an inactive object gets no updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObserveMoneyCountText : MonoBehaviour
{
    void RefreshMoneyText(int value)
    {
        this.GetComponent<Text>().text = value.ToString();
    }

    void OnEnable()
    {
        PlayerAssetsCenter.playerAssetChanged += PlayerAssetsChanged;
        
        RefreshMoneyText(PlayerWarehouse.PlayerMoney);
    }

    void OnDisable()
    {
        PlayerAssetsCenter.playerAssetChanged -= PlayerAssetsChanged;
    }

    private void PlayerAssetsChanged(PlayerAssetsCenter sender, string itemName, int originValue, int newValue)
    {
        if (itemName == "PlayerMoney")
        {
            RefreshMoneyText(newValue);
        }
    }
}
