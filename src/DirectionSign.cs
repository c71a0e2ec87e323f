/*
 * Sign of a direction along X: Positive faces right (+1), Negative faces left (-1).
 */
public enum DirectionSign
{
	Positive,
	Negative
}
