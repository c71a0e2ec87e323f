/*
 * Swings a pendulum transform around an anchor. Start measures the rope length and the angle from
 * straight down. Each FixedUpdate adds -g / length × sin(angle) to the angular velocity, advances
 * the angle by that velocity times speed, and places the pendulum on the circle of that length
 * around the anchor.
 */
using UnityEngine;

namespace OscillatoryPhysics
{
    public class HarmonicMotionTest : MonoBehaviour
    {
        public float speed = 0.1f;

        public Transform anchor;
        public Transform pendulum;

        private Vector2 _startPos;

        private float _length;
        private float _angle;

        private float _g = 9.8f;
        private float damping = 0.995f;

        private float _t;

        private float aVelocity;
        private float aAcceleration;

        // Use this for initialization
        void Start()
        {
			_startPos = pendulum.position;

			Vector2 toAnchor = (Vector2)(anchor.transform.position - pendulum.transform.position).normalized;
            Vector3 belowAnchor = new Vector3(anchor.transform.position.x, anchor.transform.position.y - 1, 0);
            Vector2 vertical = (Vector2)(anchor.transform.position - belowAnchor).normalized;
            _length = Mathf.Sqrt(Vector2.SqrMagnitude(anchor.transform.position - pendulum.transform.position));
            // Vector2.Angle is unsigned, so the swing starts on the positive-x side whichever side
            // the pendulum was placed.
            _angle = Vector2.Angle(toAnchor, vertical);
            _t = 0;
        }

        // Update is called once per physics tick
        void FixedUpdate()
        {
            _t += speed;

            // With length 2 and angle 30°, the first acceleration is -9.8 / 2 × 0.5 = -2.45, and
            // at speed 0.1 the angle moves by -0.245.
            aAcceleration = -1 * _g / _length * Mathf.Sin(_angle * Mathf.Deg2Rad);
            aVelocity += aAcceleration;
            _angle += aVelocity * speed;

            float x = anchor.position.x + _length * Mathf.Sin(_angle * Mathf.Deg2Rad);
            float y = anchor.position.y - _length * Mathf.Cos(_angle * Mathf.Deg2Rad);

            pendulum.position = new Vector2(x, y);
        }
    }
}
