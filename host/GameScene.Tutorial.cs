using UnityEngine;

namespace GameHost
{
	public static partial class Scenes
	{
		// Level 2 is the tutorial level: two objective checkpoints and their cards, a save point between them; plus the screens
		// of the tutorial and of the card mini-game, each with its inspector sender.
		static partial void GameTutorial(GameSceneParts parts)
		{
			parts.gameManager.tutorialManager.tutorialLevels = new[]
			{
				new TutorialLevelInfo { worldIndex = 0, levelIndex = 1, tutorials = new[]
				{
					Objective("hop", PlayerActivity.hop, "Tap to hop over the gaps."),
					Objective("power", PlayerActivity.powerUp, "Tap the power up to draw the coins in.", DataTransfer.DataType.TreasureHunterActivate),
				} },
			};
			if (parts.levelsFresh)
			{
				Checkpoint(parts, "hop", 6f);
				parts.Point<SaveSpawnPoint>(1, "Checkpoint", CustomItemType.Checkpoint, 13f, 0.5f);
				Checkpoint(parts, "power", 20f);
			}

			ToggleObject tutorial = parts.Screen(ToggleUIObjects.Tutorial);
			Add<SendDataButton>(Button("TutorialContinueButton", tutorial.stateOn), b => b.dataType = DataTransfer.DataType.TutorialContinue);
			ToggleObject cards = parts.Screen(ToggleUIObjects.CardMinigameScreen);
			Add<SendDataButton>(Button("CardMinigameSkipButton", cards.stateOn), b => b.dataType = DataTransfer.DataType.CardMinigameSkip);
		}

		// an objective point's card; with a power type, that power is handed over and the player must tap it
		static TutorialInfo Objective(string id, PlayerActivity activity, string description, DataTransfer.DataType power = DataTransfer.DataType.EmptyData)
		{
			var objective = new TutorialObjective { activity = activity, description = description, preSelectedPower = power != DataTransfer.DataType.EmptyData, powerType = power };
			return new TutorialInfo { name = id, objectiveId = id, objectives = new[] { objective } };
		}

		// A trigger in level 2's prefab that sends its objective id when the player enters.
		static void Checkpoint(GameSceneParts parts, string objectiveId, float x)
		{
			GameObject go = parts.part("Objective " + objectiveId, parts.levels[1]);
			go.transform.position = new Vector3(x, 1f, 0f);
			Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Add<CheckpointBehaviour>(go, c => c.objectiveId = objectiveId);
		}
	}
}
