/*
 * Keeps a broadcasting flag, and stopping only clears that flag.
 */
using UnityEngine;

public class LANBroadcastService : MonoBehaviour
{
	public bool broadcasting;

	public void StopBroadCasting()
	{
		this.broadcasting = false;
	}
}
