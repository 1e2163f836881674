using UnityEngine;

/// <summary>
/// Selection among the child cells: the old cell gets On[T]Unselected and the new one
/// On[T]Selected, each with its cell.
/// </summary>
public class CollectionView<T> : MonoBehaviour where T : MonoBehaviour
{
    public T SelectedItem { get; private set; }

    public void SelectItem(T item)
    {
        if (SelectedItem != null)
        {
            SelectedItem.SendMessage("On" + typeof(T).Name + "Unselected", SelectedItem, SendMessageOptions.DontRequireReceiver);
        }

        SelectedItem = item;
        item.SendMessage("On" + typeof(T).Name + "Selected", item, SendMessageOptions.DontRequireReceiver);
    }
}
