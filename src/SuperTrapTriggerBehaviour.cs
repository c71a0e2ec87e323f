/*
 * On entry by a collider whose layer is in contactLayers, marks itself activated and sends its id
 * as ToggleSwitch. The collider stays enabled, so every qualifying entry sends again.
 */
using UnityEngine;
using DataTransfer;

public class SuperTrapTriggerBehaviour : MonoBehaviour {

    public string id;
    [SerializeField]
    private bool _activated;

    /// <summary>
    /// Read as a mask, so only layer 9 (Player) matches unless the Inspector sets another value.
    /// </summary>
    public LayerMask contactLayers = 1 << 9;

    // Use this for initialization
    void Start () {
    }
     
    // Update is called once per frame
    void Update () {
    }

    public void Init(){
        Activated = false;
    }

    void OnTriggerEnter2D(Collider2D inputCollider){
        if((1 << inputCollider.gameObject.layer & contactLayers) != 0) {
            Activated = true;
            DataRouter.SendData<string>(DataType.ToggleSwitch, id); 
            Dispose();
        }
    }

    private void Dispose(){
    }

    private bool Activated{
        set{
            _activated = value;
        }
    }

}
