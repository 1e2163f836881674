/// <summary>
/// Selecting a stage skin lays the road with that stage's material.
/// </summary>
public class StageSkinItem : GameSkinItemBase
{
    private void OnSkinItemSelected(SkinItem item)
    {
        CurvyMainGameController.Instance.PrepareStage(SkinPrefab);
    }
}
