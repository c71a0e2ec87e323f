/*
 * One-shot trigger. On first contact from a matching layer it sends its id under the armed or
 * disarmed DataType, chosen by activator, then disables its own collider; becoming visible again
 * re-arms it.
 */
using UnityEngine;
using DataTransfer;

public class ProjectileTrigger : MonoBehaviour {

    public string id;
    public bool isTriggered;

    public bool activator = true;

    public LayerMask contactLayers = 1 << 9;

    public DataType armedType = DataType.ProjectileTriggered;
    public DataType disarmedType = DataType.ProjectileDisarmed;

    private void OnAwake(){
    }

    private void OnBecameVisible(){
        isTriggered = false;
        GetComponent<Collider2D>().enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D trigger){
        // Shift binds tighter than &, so the object's layer becomes a single bit tested against
        // the mask. With the default 1 << 9, layer 9 gives 512 & 512, which passes.
        if((1 << trigger.gameObject.layer & contactLayers) != 0 && !isTriggered){
             if(activator){
                DataRouter.SendData<string>(armedType, id);
             } else{
                DataRouter.SendData<string>(disarmedType, id);
             }

             isTriggered = true;            
             GetComponent<Collider2D>().enabled = false;
        }
    }
}
