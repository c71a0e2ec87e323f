using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	public static partial class Scenes
	{
		// Scene 2: the game.
		static void BuildGame()
		{
		}
	}
}
