// Stand-in for the game's character (weapon and animation set): keeps its type, level, kill count and appear sound.
using UnityEngine;

public class PlayerType : MonoBehaviour
{
	public enum CharacterType
	{
		Knight, Archer, Bomber, Ninja, Viking, Wizard, Pirate, Samurai, Cowboy, Robot, Caveman, Astronaut, Gladiator, Musketeer,
		Chef, Lumberjack, Jester, SnowMan, Bull, Health, PerkSlots
	}

	public CharacterType PlayerCharacterType;

	public int CharacterLevel;

	public AudioClip soundAppear;

	public int STATS_KILL_COUNT;

	public void StopAnimDie()
	{
		// this stand-in has no animations
	}
}
