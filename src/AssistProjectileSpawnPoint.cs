/*
 * Spawns a swarm of projectiles from the left or right screen edge at the spawn point's own
 * height. It also records the facing sign and move vector that subclasses read when setting up
 * each projectile. Spawn picks the edge from spawnSide, then passes the inherited count, radius
 * and safeDistance to SpawnSwarm. UpdateMarker keeps the launch marker inside the view while the
 * launch timer ticks, and SetUpProjectile does nothing here so that subclasses can configure their
 * own components.
 */
#region

using UnityEngine;

#endregion

public class AssistProjectileSpawnPoint : ProjectileSpawnPoint
{
    /// <summary>
    /// Seconds handed to the subclasses' projectile components, as a hold time or as a destruct
    /// delay.
    /// </summary>
    public float assistTime = 5f;
    public Sides spawnSide;
    public bool canMove;
    /// <summary>
    /// Set by Spawn: Positive when entering from the left edge, Negative when entering from the
    /// right.
    /// </summary>
    protected DirectionSign _headDirection;
    protected Vector2 _moveDirection;


    public override void Spawn()
    {
        // If spawnSide matches neither case, the swarm spawns at the world origin and the
        // direction fields keep their previous values.
        var spawnPos = Vector3.zero;
        switch (spawnSide)
        {
            case Sides.left:
                // Viewport x 0 is the camera's left edge; only its world x is used, and the height
                // comes from this transform.
                var leftEdge = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));

                spawnPos = new Vector3(leftEdge.x, transform.position.y, 0);
                _headDirection = DirectionSign.Positive;
                _moveDirection = Vector2.right;
                break;

            case Sides.right:
                var rightEdge = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
                spawnPos = new Vector3(rightEdge.x, transform.position.y, 0);
                _headDirection = DirectionSign.Negative;
                _moveDirection = Vector2.left;
                break;
        }
        // The move vector fixed by the chosen side goes to SpawnSwarm along with the inherited
        // swarm settings.
        SpawnSwarm(spawnPos, Quaternion.identity, _moveDirection, count, radius, safeDistance);
    }

    protected override void UpdateMarker()
    {
        if (_launchTimer.isTicking && _marker != null)
        {
            // One-unit insets keep the marker inside the view, e.g. with a right edge at x 10 the
            // marker sits at x 9.
            float marginX = 1;
            float marginY = 1;
            var topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
            var bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
            var pos = Vector3.zero;
            if (direction == ProjectileSpawnDirection.Vertical)
            {
                // Vertical launches place the marker one unit below the top edge. A point right of
                // the view is pulled back to the right edge minus the margin; otherwise its own x
                // is kept.
                pos = new Vector3(transform.position.x > topRight.x ? topRight.x - marginX : transform.position.x, topRight.y - marginY, 0);
            }
            else
            {
                // Horizontal launches pin the marker one unit inside whichever edge the swarm
                // enters from, at this point's height.
                switch (spawnSide)
                {
                    case Sides.left:
                        pos = new Vector3(bottomLeft.x + marginX, transform.position.y, 0);
                        break;

                    case Sides.right:
                        pos = new Vector3(topRight.x - marginX, transform.position.y, 0);
                        break;
                }
            }
            _marker.UpdateByPosition(pos);
        }
    }

    /// <summary>
    /// Does nothing at this level; the moving anchor and moving platform subclasses override it to
    /// configure their components.
    /// </summary>
    protected override void SetUpProjectile(ref ProjectileBehaviour projectile)
    {
    }
}
