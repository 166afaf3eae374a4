// Stand-in for the game's small walking enemy (pool 0).
public class EnemySmall : EnemyModel
{
}
