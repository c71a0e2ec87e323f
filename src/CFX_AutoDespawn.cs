/*
 * After each enable, checks every half second whether this object's particle system, children
 * included, is still alive. Once it is not, the object is either deactivated or despawned to the
 * visual-effects pool, and the loop ends.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class CFX_AutoDespawn : MonoBehaviour
{
	public bool OnlyDeactivate;

	private void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true) 
		{		
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true)) 
			{
				if(OnlyDeactivate) 
				{
					gameObject.SetActive(false);
				} 
				else
				{
					PoolManager.Pools[PoolName.VISUAL_EFFECTS].Despawn(transform);
				}
				break;
			}
		}
	}
}
