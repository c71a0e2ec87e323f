/*
 * Scrolls a layered background past the camera. Init groups the layers by sorting order and gives
 * each order one holder GameObject. Each Update then despawns the oldest object of any layer that
 * has left the screen, and tries one spawn per sorting order at that order's rightmost edge.
 * Within an order a layer is picked at random. If that layer's next item doesn't fit before the
 * right screen edge plus an offset, it is held in _layersDic and retried each frame until it fits.
 * Update does nothing before Init or after Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    /// <summary>
    /// Layers that share a sortingOrder form one lane, which continues from the furthest right edge
    /// among them.
    /// </summary>
    public BackgroundLayer[] layers;
    public Camera targetCamera;
    public Transform target;
    /// <summary>
    /// Only x is read; it moves the end of the spawn area past the camera's right viewport edge.
    /// </summary>
    public Vector2 offsetFromRightScreenSide;

    public int startOffset = 1;

    /// <summary>
    /// Distinct sorting orders, in order of first appearance in layers; null until Init and after
    /// Dispose.
    /// </summary>
    private List<int> _sortingOrders;
    /// <summary>
    /// Per sorting order, the randomly chosen layer whose next item did not fit yet; while it is
    /// held, no other layer of that order is tried.
    /// </summary>
    private Dictionary<int, BackgroundLayer> _layersDic;
    private BackgroundLayer _nextSpawnedLayer;
   
    private void Start()
    {
    }

    private void Update()
    {
        if (_sortingOrders == null)
        {
            return;
        }

        // Only index 0 is checked, so each layer despawns at most one object per frame, once that
        // object is further left than the camera's left edge minus despawnOffset.x.
        for (int i = 0; i < layers.Length; i++) // Despawn oldest layer
        {
            var layer = layers[i];
            if (layer != null && layer.spawnedObjects.Count > 0)
            {
                if (layer.spawnedObjects[0].transform.position.x < targetCamera.ViewportToWorldPoint(Vector3.zero).x -
                    layer.despawnOffset.x)
                {
                    layer.DespawnOldest();
                }
            }
        }

        for (int i = 0; i < _sortingOrders.Count; i++)
        {
            int layerOrder = _sortingOrders[i];
            BackgroundLayer currentLayer = GetLayerOfOrder(layerOrder);
            if (currentLayer != null)
            {
                // Spawning at the order's current right edge makes items of one order follow each
                // other end to end.
                currentLayer.SpawnObjectAt(GetAvailableLeftSidePointXOfLayer(layerOrder));
            }
        }
    }

    public void Init()
    {
        if (target == null)
        {
            target = transform;
        }

        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }
        _layersDic = new Dictionary<int, BackgroundLayer>();
        _sortingOrders = new List<int>();

        // Each layer's own Init runs before its sorting order is recorded.
        for (int i = 0; i < layers.Length; i++)
        {
            var layer = layers[i];
            layer.Init();
            if (!_sortingOrders.Contains(layer.sortingOrder))
            {
                _sortingOrders.Add(layer.sortingOrder);
            }
        }

        for (int i = 0; i < _sortingOrders.Count; i++)
        {
            int layerOrder = _sortingOrders[i];
            // One holder per distinct order, assigned to every layer with that order.
            GameObject layerGO = new GameObject("Background layer " + layerOrder);
            for (int j = 0; j < layers.Length; j++)
            {
                BackgroundLayer layer = layers[j];
                if (layer.sortingOrder == layerOrder)
                {
                    layer.holder = layerGO;
                }
            }
        }
    }

    private BackgroundLayer GetLayerOfOrder(int layerSortingOrder)
    {
        List<BackgroundLayer> layersOfOrder = new List<BackgroundLayer>();
        for (int i = 0; i < layers.Length; i++)
        {
            var layer = layers[i];
            if (layer.sortingOrder == layerSortingOrder)
            {
                layersOfOrder.Add(layer);
            }
        }

        return GetAvailableLayer(layersOfOrder, layerSortingOrder);
    }

    private BackgroundLayer GetAvailableLayer(List<BackgroundLayer> layersOfOrder, int layerSortingOrder)
    {
        if (_layersDic.ContainsKey(layerSortingOrder))
        {
            // A held layer is returned, and released from the dictionary, only once its next item
            // fits; until then null is returned.
            if (_layersDic[layerSortingOrder].GetNextItemSize.x <= GetAvailableScreenWidthForLayer(layerSortingOrder))
            {
                var result = _layersDic[layerSortingOrder];
                _layersDic.Remove(layerSortingOrder);
                return result;
            }
            else
            {
                return null;
            }
        }
        else
        {
            if (layersOfOrder.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so every index of the
                // list can be picked.
                var layer = layersOfOrder[Random.Range(0, layersOfOrder.Count)];
                layersOfOrder.Remove(layer);
                if (layer.GetNextItemSize.x <= GetAvailableScreenWidthForLayer(layerSortingOrder))
                {
                    return layer;
                }
                else
                {
                    if (!_layersDic.ContainsKey(layerSortingOrder))
                    {
                        // Holding the pick makes the random choice stick until there is room for
                        // it, instead of rerolling every frame.
                        _layersDic.Add(layerSortingOrder, layer);
                    }
                    return null;
                }
            }

            return null;
        }
    }

    private float GetAvailableScreenWidthForLayer(int layerSortingOrder)
    {
        // Example: right viewport edge at world x 10, offset x 2, rightmost edge of the order at 8
        // gives 4 units; a next item 3 wide fits, one 5 wide is held.
        return targetCamera.ViewportToWorldPoint(Vector3.right).x + offsetFromRightScreenSide.x - GetAvailableLeftSidePointXOfLayer(layerSortingOrder);
    }

    private float GetAvailableLeftSidePointXOfLayer(int layerSortingOrder)
    {
        // A fresh BackgroundLayer is the baseline for the comparison; ">=" lets a later layer with
        // an equal right edge replace an earlier one.
        BackgroundLayer availableLayer = new BackgroundLayer();
        for (int i = 0; i < layers.Length; i++)
        {
            BackgroundLayer layer = layers[i];
            if (layer.sortingOrder == layerSortingOrder && layer.GetLayerRightEdge >= availableLayer.GetLayerRightEdge)
            {
                availableLayer = layer;
            }
        }

        if (availableLayer.spawnedObjects.Count > 0)
        {
            return availableLayer.GetLayerRightEdge;
        }
        else
        {
            // If the chosen layer has nothing spawned, the order starts at the camera's left
            // viewport edge.
            return targetCamera.ViewportToWorldPoint(Vector3.zero).x;
        }
    }

    private Vector2 GetScreenSizeUnits
    {
        get
        {
            // Width and height of the camera view in world units, taken from viewport points
            // (0,0), (1,0) and (0,1).
            return new Vector2(targetCamera.ViewportToWorldPoint(Vector3.right).x  - targetCamera.ViewportToWorldPoint(Vector3.zero).x,
                targetCamera.ViewportToWorldPoint(Vector3.up).y - targetCamera.ViewportToWorldPoint(Vector3.zero).y);
        }
    }


    public void Dispose()
    {
        // Nulling _sortingOrders makes Update return early until Init runs again.
        if (_layersDic != null)
        {
            _layersDic.Clear();
            _layersDic = null;
        }

        if (_sortingOrders != null)
        {
            _sortingOrders.Clear();
            _sortingOrders = null;
        }

        for (int i = 0; i < layers.Length; i++)
        {
            var layer = layers[i];
            layer.Dispose();
        }

    }
}
