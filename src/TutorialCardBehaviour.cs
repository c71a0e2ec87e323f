/*
 * Tutorial card. Init prepares the animation manager and hides the continue prompt, ShowActivity
 * plays the animation whose hash matches a PlayerActivity, and the other members show, hide or set
 * the text of two NGUI labels.
 */
using UnityEngine;

public class TutorialCardBehaviour : MonoBehaviour {

	public TutorialCardAnimationManager animationManager;

	public TextMesh description;
	public UILabel uiDescription;
	
	public UILabel uiContinue;

	// Use this for initialization
	public void Init () {
		animationManager.Init();
		ToggleContinue(false);
	}

	public void ShowActivity(PlayerActivity activity)
	{
		// Each handled activity maps to one hash on animationManager. Any other value leaves the
		// animation unchanged.
		switch(activity){
			case PlayerActivity.hop:
				animationManager.Show(animationManager.hopHash); 		
			break;
			case PlayerActivity.jump:
				animationManager.Show(animationManager.jumpHash);
			break;
			case PlayerActivity.orbInterract:
				animationManager.Show(animationManager.orbUseHash);
			break;
			case PlayerActivity.orbAttach:
				animationManager.Show(animationManager.orbAttachHash);
			break;
			case PlayerActivity.orbSwing:
				animationManager.Show(animationManager.orbSwingHash);
			break;
			case PlayerActivity.orbDetach:
				animationManager.Show(animationManager.orbDetachHash);
			break;
			case PlayerActivity.powerUp:
				animationManager.Show(animationManager.powerUpHash);
			break;
			default:
			break;
		}
	}
	public void ToggleDescription(bool value){
		uiDescription.gameObject.SetActive(value);
	}
	
	public void ToggleContinue(bool value){
		uiContinue.gameObject.SetActive(value);

		// The tween is rewound and played forward on both show and hide, and it stays enabled only
		// when the prompt is shown, so a re-shown prompt fades in from the start.
		uiContinue.GetComponent<TweenAlpha>().enabled = value;
		uiContinue.GetComponent<TweenAlpha>().ResetToBeginning();
		uiContinue.GetComponent<TweenAlpha>().Play(true);
	}

	public string SetDescription{
		set{ uiDescription.text = value; }
	}
	
	public string SetContinue{
		set{ uiContinue.text = value; }
	}
}
