/*
 * A list entry that carries only a public integer Index.
 */
using UnityEngine;

public class ScrollListItem : MonoBehaviour
{
	public int Index;
}
