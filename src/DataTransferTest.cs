/*
 * Resets DataRouter on Start and chains two dispatches. PowerSelected subscribes LevelStart and
 * sends LevelStart data; inside that callback, LevelStart subscribes LevelComplete and sends
 * EmptyData, which waits until the first round ends and then runs with the new subscription
 * applied. The logs read LevelStart, LevelComplete, PowerSelected.
 */
using UnityEngine;
using DataTransfer;

public class DataTransferTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DataRouter.Reinitialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void PowerSelected()
    {
        DataRouter.SubscribeTo(DataTransfer.DataType.LevelStart, LevelStart);
        DataRouter.SendData(DataType.LevelStart, true);

        Debug.Log("PowerSelected");
    }

    private void LevelStart()
    {
        DataRouter.SubscribeTo(DataTransfer.DataType.EmptyData, LevelComplete);
        DataRouter.SendData(DataType.EmptyData, true);

        Debug.Log("LevelStart");
    }

    private void LevelComplete()
    {
        Debug.Log("LevelComplete");
    }
}
