/*
 * Builds the card mini-game and tutorial scenes by making objects with Obj, adding and filling
 * their components with Add, then activating everything with Show. The mini-game's three cards
 * each carry a box collider, an animator, the card-flip manager and the win effect, and their
 * manager gets them as an array.
 */
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	public static partial class Scenes
	{
		// Scene 3: the card mini-game: a manager and three cards a mouse click picks (collider + animator).
		static void BuildMiniGame()
		{
			GameObject root = Obj("CardMinigame");
			var cards = new FlippingCardAnimationManager[3];
			for (int i = 0; i < cards.Length; i++)
			{
				GameObject card = Obj("Card" + (i + 1), root);
				// The cards sit 2 units apart, so i = 0, 1, 2 gives x = -2, 0 and 2.
				card.transform.position = new Vector3(2f * i - 2f, 0f, 0f);
				Add<BoxCollider2D>(card, box => box.size = new Vector2(1.5f, 2f));
				Animator animator = Add<Animator>(card);
				Engine.AnimatorState(animator, "Deal", 0.5f);
				Engine.AnimatorState(animator, "Ace", 3f);
				Engine.AnimatorState(animator, "Two", 3f);
				Engine.AnimatorState(animator, "Remove", 0.5f);
				// The setter runs inside Add, before the loop moves on, so cardId takes that
				// pass's i (0, 1 or 2).
				cards[i] = Add<FlippingCardAnimationManager>(card, c => { c.cardId = i; c.winEffect = Engine.Prefab("Card win effect").transform; });
			}
			Add<CardMinigameManager>(root, m => m.cards = cards);
			Show();
		}

		// Scene 4: the tutorial card: activity animation, description and the continue prompt.
		static void BuildTutorial()
		{
			GameObject root = Obj("TutorialScene");
			Add<TutorialSceneManager>(root);
			GameObject card = Obj("TutorialCard", root);
			Animator animator = Add<Animator>(card);
			foreach (string state in new[] { "hop", "jump", "orb", "orbAttach", "orbSwing", "orbDetach", "powerUp" })
				Engine.AnimatorState(animator, state, 1f);
			Add<TutorialCardBehaviour>(card, c =>
			{
				// The animation manager is added from inside the behaviour's setter, so it exists
				// before Show activates the card.
				c.animationManager = Add<TutorialCardAnimationManager>(card);
				c.uiDescription = Label("TutorialDescription", card);
				c.uiContinue = Label("TutorialContinue", card);
				Add<TweenAlpha>(c.uiContinue.gameObject);
			});
			Show();
		}
	}
}
