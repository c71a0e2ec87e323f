using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	public static partial class Scenes
	{
		// Scene 3: the card mini-game.
		static void BuildMiniGame()
		{
		}

		// Scene 4: the tutorial cards.
		static void BuildTutorial()
		{
		}
	}
}
