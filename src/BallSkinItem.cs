/// <summary>
/// When its selection handler runs, the game's player is rebuilt from this skin's prefab.
/// </summary>
public class BallSkinItem : GameSkinItemBase
{
    private void OnSkinItemSelected(SkinItem item)
    {
        CurvyMainGameController.Instance.PreparePlayer(SkinPrefab);
    }

    private void OnSkinItemUnselected(SkinItem item)
    {
    }
}
