/*
 * Screen side something enters from or stands for.
 */
public enum Sides
{
	left,
	right
}
