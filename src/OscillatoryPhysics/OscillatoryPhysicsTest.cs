/*
 * A MonoBehaviour that holds a list of anchor transforms and a Player reference; on each physics
 * step it asks GetAvailableAnchor for an anchor, which walks the array and returns null, and it
 * has a helper that draws a debug line from the player to a given anchor.
 */
using OscillatoryPhysics;
using UnityEngine;

namespace OscillatoryPhysics
{
    public class OscillatoryPhysicsTest : MonoBehaviour
    {
        public Transform[] anchors;
        public Player pendulum;

        void Start()
        {
            Vector3 testVector = new Vector3(5, 5, 0);
            float length = Mathf.Sqrt(testVector.sqrMagnitude);
            Vector3 direction = testVector.normalized;
            Vector3 size = direction * length;
        }

        void FixedUpdate()
        {
            Transform availableAnchorPoint = null;
            availableAnchorPoint = GetAvailableAnchor();
            if (availableAnchorPoint)
            {
            }

        }

        Transform GetAvailableAnchor()
        {
            for (int i = 0; i < anchors.Length; i++)
            {
                Transform anchor = anchors[i];
            }
            return null;
        }

        /// <summary>
        /// Draws a green Scene-view line from the player's position, with z set to zero, to the
        /// anchor's position; with no duration argument the line lasts one frame.
        /// </summary>
        private void DebugPendulumDistanceTo(Transform lengthTo)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = Vector3.zero;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(lengthTo.transform.position);
            from = new Vector3(pendulum.transform.position.x, pendulum.transform.position.y, 0);
            to = lengthTo.position;

            Debug.DrawLine(from, to, Color.green);            
        }

        float CalculateHorizontalPosition()
        {
            return 0f;
        }

        float CalculateVerticalPosition()
        {
            return 0f;
        }
    }
}
