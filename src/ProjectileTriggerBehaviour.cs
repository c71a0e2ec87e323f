/*
 * When a Player enters, disables its own collider and raises TriggerEnterEvent with itself. A
 * subscriber can then read spawnPoints and call Enable to arm it again.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ProjectileTriggerBehaviour : MonoBehaviour {
    public Transform[] spawnPoints;
    public delegate void TriggerEnterDelegate(ProjectileTriggerBehaviour sender);
    public event TriggerEnterDelegate TriggerEnterEvent;

    private Collider2D _collider;

    // Use this for initialization
    void Start () {
        _collider = GetComponent<Collider2D>();
    }
    
    // Update is called once per frame
    void Update () {
    }

    void OnTriggerEnter2D(Collider2D trigger){
        if(trigger.GetComponent<Player>()){
            // The collider is turned off before the event is raised, so the event fires at most
            // once per arming.
            GetComponent<Collider2D>().enabled = false;

            if(TriggerEnterEvent != null){
                TriggerEnterEvent(this);
            }
        }

    }
    
    public void Enable(){
        GetComponent<Collider2D>().enabled = true;
    }

    public void Disable(){
        GetComponent<Collider2D>().enabled = false;
    }
}
