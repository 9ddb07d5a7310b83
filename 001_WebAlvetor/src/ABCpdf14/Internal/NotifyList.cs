/*
 * List wrapper that passes every read straight to List and reports each change by calling
 * ItemChanged.ItemChanged with List after the change succeeds. A mutation that throws never
 * notifies.
 */
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal {

internal struct NotifyList<T, ListT, ItemChangedT> : IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable where ListT : IList<T> where ItemChangedT : IMediaNotifyItemChanged<T>
{
	public readonly ListT List;

	public readonly ItemChangedT ItemChanged;

	/// <summary>
	/// itemChanged is taken by in, so a struct notifier is not copied at the call, though it is
	/// copied into the field.
	/// </summary>
	public NotifyList(ListT list, in ItemChangedT itemChanged)
	{
		List = list;
		ItemChanged = itemChanged;
	}

	public int Count => List.Count;

	public bool IsReadOnly => List.IsReadOnly;

	public T this[int index]
	{
		get
		{
			return List[index];
		}
		set
		{
			// Assigns through a local copy of the readonly List field.
			ListT list = List;
			list[index] = value;
			OnItemChanged();
		}
	}

	public void Add(T item)
	{
		List.Add(item);
		OnItemChanged();
	}

	/// <summary>
	/// An empty list is left alone with no notification, so clearing twice notifies at most once.
	/// </summary>
	public void Clear()
	{
		if (List.Count > 0)
		{
			List.Clear();
			OnItemChanged();
		}
	}

	public bool Contains(T item)
	{
		return List.Contains(item);
	}

	public void CopyTo(T[] array, int index)
	{
		List.CopyTo(array, index);
	}

	public int IndexOf(T item)
	{
		return List.IndexOf(item);
	}

	public void Insert(int index, T item)
	{
		List.Insert(index, item);
		OnItemChanged();
	}

	/// <summary>
	/// Notifies only when an item was actually removed.
	/// </summary>
	public bool Remove(T item)
	{
		bool result = List.Remove(item);
		if (result)
		{
			OnItemChanged();
		}
		return result;
	}

	public void RemoveAt(int index)
	{
		List.RemoveAt(index);
		OnItemChanged();
	}

	public IEnumerator<T> GetEnumerator()
	{
		return List.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return List.GetEnumerator();
	}

	/// <summary>
	/// Internal so other code can report a change made directly through List.
	/// </summary>
	internal void OnItemChanged()
	{
		ItemChanged.ItemChanged(List);
	}
}

}
