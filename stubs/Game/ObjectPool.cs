// Stand-in for the game's object pool: hands out its objects in turn.
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : Component
{
	public List<T> objects;

	private int next;

	public ObjectPool(List<T> objects)
	{
		this.objects = objects;
	}

	public T GetNextObject()
	{
		T item = this.objects[this.next];
		this.next = (this.next + 1) % this.objects.Count;
		return item;
	}
}
