/*
 * Provides test-panel actions. UnlockAllSkins marks every skin item under the skin panel's balls
 * and stages content as unlocked, AddMoney100 adds 100 to the persistent money, and
 * TestShareScreenshot shares a screenshot with the generic share text.
 */
using UnityEngine;

public class GodModePanel : MonoBehaviour {
	public void OnClose()
	{
		gameObject.SetActive (false);
	}

	public void UnlockAllSkins()
	{
		foreach (var skinItem in CurvyMainGameController.Instance.skinPanel.ballsContent.GetComponentsInChildren<GameSkinItemBase>()) {
			skinItem.SkinLockState = GameSkinItemBase.LockState.Unlocked;
		}
		foreach (var skinItem in CurvyMainGameController.Instance.skinPanel.stagesContent.GetComponentsInChildren<GameSkinItemBase>()) {
			skinItem.SkinLockState = GameSkinItemBase.LockState.Unlocked;
		}
	}

	public void AddMoney100()
	{
		PlayerWarehouse.PlayerMoney += 100;
	}

	public void TestShareScreenshot()
	{
		RateShareHelper.ShareScreenshot (GameAppConfig.shareText);
	}

}
