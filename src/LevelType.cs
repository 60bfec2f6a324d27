namespace Hitori
{
	/// <summary>
	/// Game levels. The order gives the level number sent with a score: 0 easy to 3 very hard.
	/// </summary>
	public enum LevelType
	{
		EASY,
		MEDIUM,
		HARD,
		VERY_HARD,
		CUSTOM
	}
}
