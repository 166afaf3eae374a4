/*
 * Tracks one selected item; SelectItem clamps the index and raises selectedItemChanged with that
 * item as sender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollList : MonoBehaviour
{
	public List<ScrollListItem> items = new List<ScrollListItem>();

	public event EventHandler selectedItemChanged;

	private int selectedIndex;

	public ScrollListItem SelectedItem
	{
		get
		{
			return this.items[this.selectedIndex];
		}
	}

	/// <summary>
	/// The player's pick; ignored while the list is disabled.
	/// </summary>
	public void SelectItem(int index)
	{
		if (!this.enabled)
		{
			return;
		}
		// With five items, 9 becomes 4 and -1 becomes 0; an empty list gives -1, and SelectedItem
		// then throws.
		this.selectedIndex = Mathf.Clamp(index, 0, this.items.Count - 1);
		if (this.selectedItemChanged != null)
		{
			this.selectedItemChanged(this.SelectedItem, EventArgs.Empty);
		}
	}
}
