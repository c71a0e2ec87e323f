/*
 * Polls each frame until the tutorial scene is loaded, then sends TutorialReady once; the loaded
 * flag stops repeats.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DataTransfer;

public class TutorialSceneManager : MonoBehaviour
{
    public bool loaded;

    private void Init()
    {
        loaded = true;
        DataRouter.SendData(DataType.TutorialReady, true);
    }

    void Update ()
    {
        if(SceneManager.GetSceneByName("Level 4 - Tutorial").isLoaded && !loaded)
        {
            Init();
        }
	}


}
