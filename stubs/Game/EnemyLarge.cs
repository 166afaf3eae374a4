// Stand-in for the game's large walking enemy (pool 1): worth more XP.
public class EnemyLarge : EnemyModel
{
	public override int XPPoints
	{
		get { return 20; }
	}

	public override int EnemyType()
	{
		return 1;
	}
}
