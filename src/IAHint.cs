/*
 * Level-design hint for the bot on a block, anchor or spawn point: ignore makes the bot skip it.
 */
using UnityEngine;

public class IAHint : MonoBehaviour
{
	public bool ignore;
}
