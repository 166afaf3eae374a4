// Stand-in for the game's thrown banana: a spinning sound on its own AudioSource; hitting the player reaches the Handler.
using UnityEngine;

public class BoomerangScript : MonoBehaviour
{
	public AudioClip spinSound;

	private void Awake()
	{
		this.spinSound = AudioClip.Create("Spin", 4410, 1, 44100, false);
		AudioUtils.PlayLoopingSound(this.gameObject.AddComponent<AudioSource>(), this.spinSound);
	}

	private void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc != null)
		{
			GamePlayController.Handler.OnBananaHitPlayer(pc, this);
		}
	}
}
