// Stand-in for the game's player: lives, immunity, current character and the flags its callers set, no movement.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public const int MaxLives = 3;

	public const float InjuryImmunityTime = 2f;

	public PlayerType[] characters;

	public List<PlayerType.CharacterType> unlockedCharacters = new List<PlayerType.CharacterType>();

	public PlayerType CurrentPlayerType;

	public AudioClip transformSound;

	public int PrestigeModeLevel;

	public bool Alive;

	public int lives;

	public bool godMode;

	public int stuns;

	public int skillRefreshes;

	public float edgesRedTime;

	public bool santaSack;

	public bool speedTrail;

	public bool[] perks = new bool[6];

	public PlayerType.CharacterType CurrentPlayerCharacterType
	{
		get { return this.CurrentPlayerType.PlayerCharacterType; }
	}

	public AudioSource AudioSource
	{
		get { return this.GetComponent<AudioSource>(); }
	}

	public Transform XForm
	{
		get { return this.transform; }
	}

	private void Awake()
	{
		if (this.GetComponent<AudioSource>() == null)
		{
			this.gameObject.AddComponent<AudioSource>();
		}
		if (this.GetComponent<Collider>() == null)
		{
			this.gameObject.AddComponent<BoxCollider>();
		}
		this.characters = new PlayerType[(int)PlayerType.CharacterType.Bull + 1];
		foreach (PlayerType character in this.GetComponentsInChildren<PlayerType>(true))
		{
			this.characters[(int)character.PlayerCharacterType] = character;
		}
		this.unlockedCharacters = new List<PlayerType.CharacterType>();
		this.transformSound = AudioClip.Create("Transform", 4410, 1, 44100, false);
	}

	private void Start()
	{
		GamePlayController.Handler.OnPlayerHasAwaken(this);
	}

	private void OnTriggerEnter(Collider other)
	{
		EnemyModel enemy = other.GetComponent<EnemyModel>();
		if (enemy != null && this.Alive)
		{
			GamePlayController.Handler.OnPlayerHitByEnemy(enemy, this);
		}
	}

	public void InitCharacters()
	{
		this.PrestigeModeLevel = PrefsWriter.GetValueCS("PlayerMode", 0);
		this.UpdateCharacterLevelsLocal();
		this.ChangeWeaponLocal(this.unlockedCharacters.Count > 0 ? this.unlockedCharacters[0] : PlayerType.CharacterType.Knight);
	}

	public void UpdateCharacterLevelsLocal()
	{
		foreach (PlayerType character in this.characters)
		{
			character.CharacterLevel = PrefsWriter.GetValueCSPM(character.PlayerCharacterType.ToString(), 0);
		}
	}

	public void ChangeWeaponLocal(PlayerType.CharacterType type)
	{
		PlayerType previous = this.CurrentPlayerType;
		if (previous != null)
		{
			previous.gameObject.SetActive(false);
		}
		this.CurrentPlayerType = this.characters[(int)type];
		this.CurrentPlayerType.gameObject.SetActive(true);
		if (this.CurrentPlayerType is Bull && previous != null && previous != this.CurrentPlayerType)
		{
			((Bull)this.CurrentPlayerType).StartRage(previous.PlayerCharacterType);
		}
	}

	public void TouchedByEnemy(EnemyModel enemy)
	{
		if (!this.godMode && this.LoseLife())
		{
			GamePlayController.Handler.OnPlayerTurnEdgesRedForImmunity(InjuryImmunityTime, 0);
			GamePlayController.Handler.OnGodModeTimer(this);
		}
	}

	public void FallInFire(Vector3 respawnPosition)
	{
		if (this.LoseLife())
		{
			GamePlayController.Handler.OnPlayerControllerSurvivedFire(this, respawnPosition);
		}
	}

	/// <summary>
	/// Takes a life; with none left the player dies and the Handler is told. Answers whether the player lives on.
	/// </summary>
	private bool LoseLife()
	{
		this.lives--;
		if (this.lives > 0)
		{
			return true;
		}
		this.Alive = false;
		GamePlayController.Handler.OnPlayerDied(this);
		return false;
	}

	private IEnumerator GodModeTimer(float time)
	{
		this.godMode = true;
		yield return new WaitForSeconds(time);
		this.godMode = false;
	}

	public void ShowAndSpawn()
	{
		this.gameObject.SetActive(true);
		this.Alive = true;
		this.lives = MaxLives;
		this.godMode = false;
	}

	public void Deactivate()
	{
		this.gameObject.SetActive(false);
	}

	public void ChangeWeapon(int type)
	{
		GamePlayController.Handler.OnPlayerChangeWeapon(type, 0);
	}

	public void ShootHeavyWeapon()
	{
		GamePlayController.Handler.OnPlayerShootHeavyWeapon(this, new Vector2(0.2f, 0.3f));
	}

	public void LandHeavily()
	{
		GamePlayController.Handler.OnShakeCameraVertical(this, new Vector2(0.2f, 0.3f));
	}

	public void ExplodeMine(int poolIndex)
	{
		GamePlayController.Handler.OnMineExploded(this, poolIndex);
	}

	public void ReceiveStun()
	{
		GamePlayController.Handler.OnPlayerStun(0);
	}

	public void Stun()
	{
		this.stuns++;
	}

	public void DetonateMine(int poolIndex)
	{
		// this stand-in has no mines
	}

	public void TurnEdgesRedForImmunity(float time)
	{
		this.edgesRedTime = time;
	}

	public void RefrshSkillTime()
	{
		this.skillRefreshes++;
	}

	public void SetPerkActive(int perk, bool active)
	{
		this.perks[perk] = active;
	}

	public void SetPlayerSpeedTrailEnabled(bool enabled)
	{
		this.speedTrail = enabled;
	}

	public void ShowSantaSack(bool show)
	{
		this.santaSack = show;
	}

	public void ClearParticles()
	{
		// this stand-in has no particles
	}

	public void ForceExitJapaneseEffect(bool animate)
	{
		// this stand-in has no Japanese effect
	}
}
