/*
 * Sends its whole PowerUpInfo on the configured DataRouter channel each time SendData is called,
 * so receivers get the duration, charges and other settings together.
 */
using DataTransfer;
using Soomla;
using Soomla.Store;
using UnityEngine;

public class PowerToggleButton : MonoBehaviour, IGameDataSender
{
    public DataType dataType;

    public GameObject skins;

    public PowerUpInfo powerUpInfo;

    public ToggleableUIItem skinMain;
    public ToggleableUIItem skinAlt;

    public void SendData()
    {
        DataRouter.SendData(dataType, powerUpInfo);
    }
}
