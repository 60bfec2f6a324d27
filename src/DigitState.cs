namespace Hitori
{
	/// <summary>
	/// Simple is undecided (the default of a new cell), Black shaded, White kept.
	/// </summary>
	public enum DigitState
	{
		Simple,
		Black,
		White
	}
}
