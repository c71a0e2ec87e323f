/*
 * Swings an object back and forth through a fixed pivot after a mouse click, moving its transform
 * directly while its Rigidbody2D has gravity off, and optionally releases it near the far end with
 * an impulse so gravity takes over again.
 */
using UnityEngine;

public class OvershootBehaviour : MonoBehaviour
{
    public Transform pivotTransform;
    public float speed = 1;
    public float force = 1;
    public bool autoDisconnect = false;
    Vector2 _pivot;
    Vector2 _startPos;
    float timeAccumulation = 0;
    float overshootProgress = 0;
    bool disconnected = true;
    bool clicked = false;

    Vector2 lastPos = Vector2.zero;
    Vector2 currPos = Vector2.zero;

    void Start()
    {
        _pivot = pivotTransform.position;
        _startPos = transform.position;
    }

    void Update()
    {
        // The click is stored here and consumed in FixedUpdate, since a button-down flag lasts
        // only one rendered frame, which may contain no physics step.
        if (Input.GetMouseButtonDown(0))
            clicked = true;
    }

    void FixedUpdate()
    {
        if (!disconnected)
        {
            lastPos = currPos;

            timeAccumulation += Time.deltaTime;
            // The cosine of elapsed time gives a period of speed seconds: with speed 1, at t 0.5
            // it is -1, putting the object at the start point mirrored through the pivot.
            overshootProgress = Mathf.Cos((2 * Mathf.PI) / speed * timeAccumulation);
            float x = _pivot.x + (_startPos.x - _pivot.x) * overshootProgress;
            float y = _pivot.y + (_startPos.y - _pivot.y) * overshootProgress;
            currPos = new Vector3(x, y, 0);
            transform.position = currPos;

            Debug.DrawRay(lastPos, (currPos - lastPos), Color.gray, 10f);

            if (overshootProgress <= -0.9f && autoDisconnect)
            {
                Disconnect();
            }

        }

        if (disconnected && clicked)
        {
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            disconnected = false;
            _startPos = transform.position;
            timeAccumulation = 0;
        }
        clicked = false;
    }

    void Disconnect()
    {
        Vector2 dir = currPos - lastPos;
        Debug.DrawRay(lastPos, dir * 10, Color.green, 30);

        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<Rigidbody2D>().AddRelativeForce(dir.normalized * dir.magnitude * force, ForceMode2D.Impulse);
        disconnected = true;

        Debug.DrawRay(lastPos, (currPos - lastPos) * 7, Color.red, 30);
    }
}
