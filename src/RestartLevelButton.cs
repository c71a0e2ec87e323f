/*
 * Reinitializes DataRouter and TimeManager, then reloads the active scene by its build index. The
 * restart happens here directly, not through a DataRouter message.
 */
using UnityEngine;
using DataTransfer;

public class RestartLevelButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick(){
        DataRouter.Reinitialize();
        TimeManager.Reinitialize();

        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
