/*
 * Reports this checkpoint's objectiveId through DataRouter as a TutorialObjective when a collider
 * carrying a Player enters or stays in the trigger. Disable and Enable turn the collider, the
 * effect and the child objects off and on.
 */
using UnityEngine;
using DataTransfer;

	public class CheckpointBehaviour : MonoBehaviour {
		public string objectiveId;
		public GameObject vfx;
		private bool _activated;

	    private void OnTriggerEnter2D(Collider2D collider){
	        if(collider.GetComponent<Player>() != null){
	            DataRouter.SendData<string>(DataType.TutorialObjective, objectiveId);
				_activated = true;
	        }
	    }

	    /// <summary>
	    /// Catches a player who is already inside the trigger when it is enabled. The _activated
	    /// flag limits this to one send until Enable clears it.
	    /// </summary>
	    private void OnTriggerStay2D(Collider2D collider){
			if(_activated) return;

			if(collider.GetComponent<Player>() != null){
				_activated = true;
				DataRouter.SendData<string>(DataType.TutorialObjective, objectiveId);
			}
		}

		public void Disable(){
			GetComponent<Collider2D>().enabled = false;
			vfx.SetActive(false);

			//Deactivate all children
			foreach (Transform child in transform.GetComponentsInChildren<Transform>()) {
				if (child == transform) continue;
		        child.gameObject.SetActive(false);
		    }
		}

		public void Enable(){
			_activated = false;

			GetComponent<Collider2D>().enabled = true;
			vfx.SetActive(true);

			//Activate all children
			foreach (Transform child in transform.GetComponentsInChildren<Transform>(true)) {
				child.gameObject.SetActive(true);
			}
		}
	}
