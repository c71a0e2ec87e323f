/*
 * Base for the AI states that watch the player and send interaction signals. Each UpdateState
 * returns either the same state or a new, already initialized successor to continue with, and
 * _state holds that answer. Shared helpers gather the objects of every spawn manager into _map,
 * build boxes snapped to grid lines, test positions against those boxes and draw them for
 * debugging.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class IAState
{
    protected PlayerState _playerState;

    protected IAState _state;

    protected Player _player;

    /// <summary>
    /// InitSpawnManagers fills this; the Player overload of UpdateState receives its map as an
    /// argument instead.
    /// </summary>
    protected GameObject[] _map;

    #region Abstract behaviour

    public abstract void Init(GameManager gameManager);
    public abstract IAState UpdateState(GameManager gameManager);
    public abstract void Dispose();
    protected abstract void BuildMap(GameObject[] map);

    #endregion

    protected IAState()
    {
    }

	public virtual void Init(Player player)
	{

	}

	public virtual IAState UpdateState(Player player, GameObject[] map)
	{
		return _state;
	}

	protected void InitSpawnManagers(CustomPrefabCollection spawnManagersCollection)
    {
        List<GameObject> map = new List<GameObject>();

        for (int i = 0; i < spawnManagersCollection.Count(); i++)
        {
            var item = spawnManagersCollection.collection[i];

            var manager = spawnManagersCollection.GetItem<GameObject>(item.type).GetComponent<SpawnManager>();

            map.AddRange(manager.GetSpawnedObjects());
        }

        _map = map.ToArray();
    }

    protected Vector4 SetBorders(Vector3 origin, float offset, Vector2 range)
    {
        // Returns x = left, y = top, z = right, w = bottom. Floor and ceiling push the sides out
        // to whole numbers, and the offset then moves every side down by that amount. Example: an
        // origin x of 2.2 with a range of 1 and an offset of 0.5 gives left 0.5 and right 3.5.
        return new Vector4()
        {
            x = Mathf.FloorToInt(origin.x - range.x) - offset,
            y = Mathf.CeilToInt(origin.y + range.y) - offset,
            z = Mathf.CeilToInt(origin.x + range.x) - offset,
            w = Mathf.FloorToInt(origin.y - range.y) - offset
        };
    }

    protected bool CheckBorders(Transform subject, Vector4 border)
    {
        // All four edges are inclusive.
        if (subject.position.x >= border.x)
        {
            if (subject.position.x <= border.z)
            {
                if (subject.position.y <= border.y)
                {
                    if (subject.position.y >= border.w)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    protected void DrawBorders(float backwardLimit, float forwardLimit, float upperLimit, float lowerLimit, Color color)
    {
        // Draws the top, right and bottom edges in world space for one frame in the Scene view.
        Debug.DrawLine(new Vector3(backwardLimit, upperLimit), new Vector3(forwardLimit, upperLimit), color);
        Debug.DrawLine(new Vector3(forwardLimit, upperLimit), new Vector3(forwardLimit, lowerLimit), color);
        Debug.DrawLine(new Vector3(backwardLimit, lowerLimit), new Vector3(forwardLimit, lowerLimit), color);
    }

    private void OldBuildMap()
    {
    }
}
