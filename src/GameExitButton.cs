/*
 * An NGUI click sends QuitLevel as true through DataRouter.
 */
using UnityEngine;
using DataTransfer;

public class GameExitButton : MonoBehaviour, IDataSender {

    private void OnClick(){
        DataRouter.SendData<bool>(DataType.QuitLevel, true);
    }
}
