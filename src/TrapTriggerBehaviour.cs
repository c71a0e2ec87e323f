/*
 * Switch trigger. An entry from a matching layer marks it activated, lights the indicator, sends
 * its id as ToggleSwitch, plays the SwitchOn sound and disables the collider, so it fires only
 * once until Init re-arms it.
 */
using UnityEngine;
using DataTransfer;

public class TrapTriggerBehaviour : MonoBehaviour {

    public string id = "0";

    public ToggleAnimationManager indicator;
    public SoundManager soundManager;

    [SerializeField]
    private bool _activated;

    public LayerMask contactLayers = 1 << 9;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void Init(){
        // The hash ids must be ready before the Activated setter calls indicator.Activated below.
        indicator.InitHashIds();
        Activated = false;
        Reset();
    }
    
    void OnTriggerEnter2D(Collider2D inputCollider){
        if((1 << inputCollider.gameObject.layer & contactLayers) != 0) {
            Activated = true;
            DataRouter.SendData<string>(DataType.ToggleSwitch, id);  
            PlaySound(PlaylistType.SwitchOn, true); 
            Dispose();
        }
    }

    private void Dispose(){
        GetComponent<Collider2D>().enabled = false;
    }
    
    private void Reset(){
        Activated = false;
        GetComponent<Collider2D>().enabled = true;
    }

    #region sound

    protected void PlaySound(PlaylistType type, bool oneShot = false){
        if(soundManager != null){
            soundManager.Play(type, oneShot);
        }
    }

    #endregion

    /// <summary>
    /// Write-only. Every assignment also pushes the new state to the indicator, so indicator must
    /// be assigned.
    /// </summary>
    private bool Activated{
        set{
            _activated = value;
            indicator.Activated(_activated);
        }
    }
}
