/*
 * A click sends sendedData under sendedDataType; the default is Pause with true.
 */
using UnityEngine;
using DataTransfer;

public class PauseButton : MonoBehaviour, IDataSender {
    public bool sendedData = true;
    public DataType sendedDataType = DataType.Pause;

    private void OnClick(){
        DataRouter.SendData<bool>(sendedDataType, sendedData);
    }
}
