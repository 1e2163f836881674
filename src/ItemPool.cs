using System.Collections.Generic;

/// <summary>
/// Pools items in one list per index; the owner tells which items are free to reuse.
/// </summary>
public class ItemPool<T> where T : class
{
    public interface IsItemAvailable
    {
        bool IsItemAvailable(T item);
    }

    private IsItemAvailable availability;

    public List<T>[] Items { get; private set; }

    public ItemPool(int count, int capacity, IsItemAvailable availability)
    {
        this.availability = availability;
        Items = new List<T>[count];
        for (int i = 0; i < count; i++)
        {
            Items[i] = new List<T>(capacity);
        }
    }

    /// <summary>
    /// The first free item of the list at index, or null when none is free.
    /// </summary>
    public T GetAvailableItem(int index)
    {
        return Items[index].Find(availability.IsItemAvailable);
    }

    public void PushNewItemInstance(int index, T item)
    {
        Items[index].Add(item);
    }
}
