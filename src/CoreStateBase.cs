/*
 * Each time it is enabled, it reloads scene 0 if no GameRoot instance exists and the check is on.
 * Otherwise it calls GameRoot.ForceSetState, unless both flags are set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoreStateBase : MonoBehaviour
{
	public StateEnum stateType;
	public bool disableGameRootCheck;
	public bool ignoreGameRootExistance;

	private bool _isActive;

	public bool isActive
	{
		get { return _isActive; }
	}

	private void OnEnable()
	{
		CheckGameRoot ();
	}

	private void Start()
	{

	}

	private void CheckGameRoot()
	{
		if (GameRoot.instance == null && !disableGameRootCheck)
		{
			Debug.LogWarning("AUTOMATIC SWITCH TO FIRST SCENE");
			
			SceneManager.LoadScene(0);
		}
		else if (!(ignoreGameRootExistance && disableGameRootCheck))
		{
			GameRoot.ForceSetState ();
		}
	}

	public virtual void EnterState()
	{
		_isActive = true;
		// Activating an inactive object fires OnEnable, so entering a state re-runs the GameRoot
		// check.
		gameObject.SetActive(true);
	}

	public virtual void LeaveState()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}
}
