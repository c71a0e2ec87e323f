/*
 * Keeps each active parallax layer covered with background pieces around the target's horizontal
 * position. Start sizes each layer and gives it a holder object. Each frame, when the target
 * enters a new section, pieces more than two sections behind are returned to the pool and missing
 * sections ahead are spawned.
 */
using UnityEngine;
using PathologicalGames;

public class ParallaxManager : MonoBehaviour {
	public ParallaxLayer[] layers;
	public Transform target;

	public int startOffset = 1;

	float _prevTargetPosX;


	void Start () 
	{
		InitializeAllLayers ();
	}

	void Update () 
	{
		UpdateLayers ();
	}

	public void InitializeAllLayers()
	{
		for(int i = 0 ; i < layers.Length ; i++)  
		{
			ParallaxLayer layer = layers [i];
		
			GameObject holder = new GameObject (layer.layerType.ToString ());
	
			layer.CalculateSize();
	
			layer.holder = holder;

			// Without a target, the starting value is based on x = 0.
			if (target == null) 
			{
				layer.prevTargetPosX = -(layer.sizeX * startOffset);
			} 
			else 
			{
				layer.prevTargetPosX = target.position.x - layer.sizeX * startOffset;
			}
		}
	}

	public void UpdateLayers()
	{
		for(int i = 0 ; i < layers.Length ; i++)  
		{
			ParallaxLayer layer = layers [i];

			if (!layer.active)
				continue;
	
			// Gives the target's section index: sizeX 10 and target x 34 give round(2.4) = 2. A
			// target is required here.
			int targetMovedX = Mathf.RoundToInt((target.position.x - layer.sizeX) / layer.sizeX);
			
			// The value stored at start is in world units, so the first frame normally rebuilds;
			// after that, the field holds the last section index.
			if (targetMovedX != layer.prevTargetPosX)
			{
				RemoveLayersByX(targetMovedX, layer);				
				
				BuildLayers(targetMovedX, layer);
				layer.prevTargetPosX =  targetMovedX;
				
			}
		}
	}

	private void UpdateParallax(ParallaxLayer parallaxLayer)
	{		
		Vector3 holderPos = parallaxLayer.holder.transform.position;
		Vector3 movement = Vector3.right * -1f;
		
		// Moves the holder opposite to the target by the gap between them times the layer's
		// distance.
		float zDistance = (target.position.x - holderPos.x)  * parallaxLayer.distance;
		
		movement = Vector3.right * -1f * zDistance;
			
		parallaxLayer.holder.transform.position = movement;	
	}

	private void RemoveLayersByX(int currentLayerPosX, ParallaxLayer parallaxLayer)
	{
		for(int i = parallaxLayer.spawnedObjects.Count-1  ; i >= 0 ; i--)  
		{
			GameObject layerObject = parallaxLayer.spawnedObjects[i];
		
			int sectionMovedX = Mathf.FloorToInt(layerObject.transform.position.x / parallaxLayer.sizeX);
		
			// With current section 5, pieces in sections 2 or lower are removed.
			if (sectionMovedX < (currentLayerPosX - 2)) 
			{				
				parallaxLayer.DestroyObject (layerObject);
			}
		}
		parallaxLayer.ClearDespawned ();
	}
	
	protected void BuildLayers(int currentPlayerPosX, ParallaxLayer parallaxLayer)
	{	
		// The inclusive bound covers range.x + 1 sections, so current section 5 with range.x 3
		// fills sections 5 to 8 when they are empty.
		for(int i = 0 ; i <= parallaxLayer.range.x ; i++)  
		{
			int newLayerPos = currentPlayerPosX + i;
			
			bool layerExistsLeft = false;
			
			foreach (GameObject layerObject in parallaxLayer.spawnedObjects) 
			{
				int sectionWherePlayerMovedLeft = Mathf.FloorToInt(layerObject.transform.position.x / parallaxLayer.sizeX);
				
				if (newLayerPos == sectionWherePlayerMovedLeft) 
				{
					layerExistsLeft = true;
					break;
				}
			}
			
			if (!layerExistsLeft) 
			{
				AddLayer (currentPlayerPosX, newLayerPos, parallaxLayer);
			}	
		}
	}
	
	private void AddLayer(int currentLayerPosX, int newLayerPosX, ParallaxLayer parallaxLayer)
	{		
		// The spawn position includes offset.x, which also shifts the section that the piece later
		// reads as.
		parallaxLayer.SpawnObject (newLayerPosX * parallaxLayer.sizeX + parallaxLayer.offset.x, parallaxLayer.offset.y);	
	}

	public void Dispose()
	{
		for(int i = 0 ; i < layers.Length ; i++)  
		{
			ParallaxLayer layer = layers [i];

			layer.Dispose ();
		}
	}
}
