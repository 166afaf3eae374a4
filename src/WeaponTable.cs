public class WeaponTable
{
	/// <summary>
	/// Seconds an enemy stays frozen by the snowman, indexed by the snowman's character level.
	/// </summary>
	public static float[] FROST_LENGTH_YETI = new float[] { 2f, 2.5f, 3f, 3.5f };

	public class AttackInfo
	{
		public PlayerController owner;
	}
}
