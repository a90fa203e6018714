public static class GameManager
{
	// stone_type sent with stone consumption records
	public enum StoneType
	{
		FREE_STONE,
		PAID_STONE,
	}
}
