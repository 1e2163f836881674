using UnityEngine;

/// <summary>
/// Collection view specialised for skin items.
/// </summary>
public class SkinCollectionView : CollectionView<SkinItem>
{
}
