/// <summary>
/// Small integer values used as flags and scene codes.
/// </summary>
public static class ValConst
{
	public const int ZERO = 0;
	public const int ONE = 1;
	public const int TWO = 2;
}
