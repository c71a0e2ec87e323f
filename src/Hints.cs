/*
 * Static hint strings that can be shown to the player.
 */
using UnityEngine;

public class Hints 
{
	public static string VISIT_KENNEL = "Don't forget to visit kennel.";
	public static string STUCK_POWERUP = "Stuck on a particlular level - have you tried using power ups?";
}
