/*
 * Turns keyboard keys into messages sent through DataRouter. Pressing Space sends PlayerInterract
 * at once and starts a timer of shortPressLimit seconds. Holding until the timer runs out sends
 * ChargedInterract true; releasing first sends ChargedInterract false. G sends a grid switch, H or
 * Escape an interface switch, Return or P a pause toggle, and B a bot event. The timer is created
 * in Start and advanced only from Update.
 */
using UnityEngine;
using DataTransfer;

public class KeyboardController : MonoBehaviour, IDataSender
{
    public string jump = "Jump";

    public bool pauseState = false;

    /// <summary>
    /// Seconds Space must stay down to count as charged. It is copied into the timer in Start, so
    /// changing it later has no effect.
    /// </summary>
    public float shortPressLimit = 0.25f;

    private KeyCode _lastKey;
    private Timer _keyChargeTimer;

    void Start()
    {
        _keyChargeTimer = new Timer();
        _keyChargeTimer.SetTimeLimit = shortPressLimit;
    }

    private void KeyCharged()
    {
        // Unsubscribes before anything else. ProcessInterraction subscribes again on every fresh
        // press, and skipping this would stack handlers.
        _keyChargeTimer.onTimeUp -= KeyCharged;
        _keyChargeTimer.Reset();

        _lastKey = default(KeyCode);

        DataRouter.SendData(DataType.ChargedInterract, true);
    }



    void Update()
    {
        if (_keyChargeTimer.isTicking)
            _keyChargeTimer.TryTick();
        

        if (Input.GetKeyDown(KeyCode.Space))
        {                
            ProcessInterraction(true);
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {            
            ProcessInterraction(false);
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            DataRouter.SendData(DataType.GridSwitch, true);
        }

        if (Input.GetKeyDown(KeyCode.H) || Input.GetKeyDown(KeyCode.Escape))
        {
            DataRouter.SendData(DataType.InterfaceSwitch, true);
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.P))
        {
            TogglePause();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            SwitchBot();
        }
    }

    /// <summary>
    /// Process current input. Can be short press, charged or long press
    /// </summary>
    public void ProcessInterraction(bool isPressed)
    {
       
            if (isPressed && !_keyChargeTimer.isTicking)
            {
                _lastKey = KeyCode.Space;

                _keyChargeTimer.onTimeUp += KeyCharged;
                _keyChargeTimer.StartTimer();
                PlayerInterract();
            }
            else if (!isPressed && _keyChargeTimer.isTicking) 
            {                
                DataRouter.SendData(DataType.ChargedInterract, false);

                _lastKey = default(KeyCode);
                _keyChargeTimer.Reset();
                _keyChargeTimer.onTimeUp -= KeyCharged;
            }
            

    }

    /// <summary>
    /// Sends PlayerInterract event
    /// </summary>
    public void PlayerInterract()
    {
        
        DataRouter.SendData(DataType.PlayerInterract, true);
    }

    /// <summary>
    /// Changes current pause state of level
    /// </summary>
    public void TogglePause()
    {
        pauseState = !pauseState;
        DataRouter.SendData(DataType.Pause, pauseState);
    }

    /// <summary>
    /// Sends bot activated event
    /// </summary>
    public void SwitchBot()
    {
        DataRouter.SendData(DataType.BotActivated, true);
    }


}
