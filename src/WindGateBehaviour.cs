/*
 * Wind zone. It plays the Idle sound when enabled and the Move sound on entry. On every physics
 * step that a contact-layer object stays inside, it builds a velocity from the wind direction and
 * the object's offset from the gate's local x axis, then sends it to SetVelocity by SendMessage.
 */
using UnityEngine;

public class WindGateBehaviour : MonoBehaviour {
	public Transform center;
	public SoundManager soundManager;

	public Vector2 windDirection = Vector2.left;
	
	public float windHorizontalForce = 1f;
    public float windVertiaclForce = 1f;

    public float verticalDamping = 0.5f;

    public LayerMask contactLayers = 1 << 9;

    void OnEnable(){
        PlaySound(PlaylistType.Idle);
    }

    void Update(){
    }
    
	void OnTriggerEnter2D(Collider2D trigger){
        if((1 << trigger.gameObject.layer & contactLayers) != 0) {
        	PlaySound(PlaylistType.Move);
        }
    }

    void OnTriggerStay2D(Collider2D trigger) {
        if((1 << trigger.gameObject.layer & contactLayers) != 0) {
            // Projecting onto local y = 0 gives the point on the gate's floor line under the
            // object. Without rotation, that point's world x equals the object's x, so the else
            // branch applies.
            Vector3 point = transform.InverseTransformPoint(trigger.transform.position);
            
            Vector3 floorPosition = new Vector3(point.x, 0, 0);
            Vector3 worldPosition = transform.TransformPoint(floorPosition);
            
            float distanceVectorX = 0;
            
            if(trigger.transform.position.x < worldPosition.x) {
                distanceVectorX = (windDirection.x + (worldPosition.x - trigger.transform.position.x)) * windHorizontalForce;

            } else {
                distanceVectorX = windDirection.x * windHorizontalForce;
            }

            Vector3 motionVectorPosition = transform.TransformPoint(floorPosition);
            // Example with an unrotated gate at the origin, default values and an object at (2,
            // 3): x is -1 * 1 = -1, y is (0 + (0 - 3)) * 1 * 0.5 = -1.5, so (-1, -1.5) is sent.
            float motionVectorY = (windDirection.y + (motionVectorPosition.y - trigger.transform.position.y)) * windVertiaclForce * verticalDamping;

            Vector2 finalDirection = new Vector2(distanceVectorX, motionVectorY);
            trigger.gameObject.SendMessage("SetVelocity", finalDirection, SendMessageOptions.DontRequireReceiver);
        }
    }

    #region Sound
    
    protected void PlaySound(PlaylistType type, bool oneShot = false){
        if(soundManager != null){
            soundManager.Play(type, oneShot);
        }
    }
    
    #endregion
}
