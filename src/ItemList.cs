/*
 * Wraps a public list behind a read-only indexer; an out-of-range index throws as List does.
 */
using System.Collections.Generic;

public class ItemList<T>
{
	public List<T> Items = new List<T>();

	public T this[int index]
	{
		get
		{
			return this.Items[index];
		}
	}
}
