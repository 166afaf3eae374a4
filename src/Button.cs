/*
 * Raises clicked when Unity reports a mouse press and release on this object's collider, but only
 * while the component is enabled and both m_enabled and interactable are true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Button : MonoBehaviour
{
	public CustomText buttonText;

	public List<Button> excludeButtons = new List<Button>();

	public bool interactable = true;

	public bool m_enabled = true;

	public event EventHandler clicked;

	private void OnMouseUpAsButton()
	{
		if (this.enabled && this.m_enabled && this.interactable && this.clicked != null)
		{
			this.clicked(this, EventArgs.Empty);
		}
	}
}
