/*
 * Draws and logs ground contact under a circle. Every physics step it casts the circle one unit
 * down and ignores player-layer hits. It accepts the first hit whose contact lies within 0.3,
 * vertically, of the body's edge point facing that contact, and for that hit computes a point half
 * a unit from the contact. FixedUpdate discards the returned bool; the origin, hit and next point
 * are kept in fields for the gizmos.
 */
using UnityEngine;

public class CirclecastTest : MonoBehaviour
{
	public float radius = 0.1f;

	private Transform body;
	private RaycastHit2D hit;
	private RaycastHit hits;

	private Vector3 nextPosition = Vector3.zero;

	private Vector3 originPoint = Vector3.zero;


	private void Start()
	{
		body = transform;
	}

	private void FixedUpdate()
	{
		CheckGrounded(body.transform, radius);	
	}

	private void SphereCast()
	{
		hit = Physics2D.CircleCast(transform.position, radius, Vector3.down, 2f);

		if (hit)
		{
			Vector3 hitDirection = hit.point - new Vector2(transform.position.x, transform.position.y);

			Vector3 reflectedDirection = Vector3.Reflect(hitDirection, hit.normal);
			Debug.DrawLine(transform.position, hit.point, Color.red);
			Debug.DrawRay(hit.point, reflectedDirection, Color.green);

			Vector3 playerDirection = new Vector2(transform.position.x, transform.position.y) - hit.point;
			Debug.Log("Reflect angle = " + Vector3.Angle(playerDirection, reflectedDirection));
			Debug.Log("Surface name: " + hit.collider.name);
		}
	}

	private bool CheckGrounded(Transform center, float radius)
	{
		RaycastHit2D[] hits;

		Vector3 velocityPosition = Vector3.zero;
		hits = Physics2D.CircleCastAll(center.position, radius, Vector3.down, 1f);

		Vector3 topPosition = new Vector3(100f, 100f, 100f);

		for (int i = 0; i < hits.Length; i++)
		{
			hit = hits[i];

			if (hit.collider.gameObject.layer != LayerMask.NameToLayer(PhysicalLayers.PLAYER))
			{
				// The angle is between the contact-to-centroid direction and +x, from 0 to 180,
				// and the ray origin is offset from the body by radius along it. For example, a
				// contact straight below gives 90 and an origin one radius below the body.
				Vector2 differenceVector = (hit.centroid - hit.point).normalized;
				Vector2 horVector = new Vector2(hit.centroid.x - 1f, hit.centroid.y);
				Vector2 barEliptLeft = (hit.centroid - horVector).normalized;
				float angle = Vector2.Angle(differenceVector, barEliptLeft);
				Vector3 rayOrigin = new Vector3(
					body.position.x - radius * Mathf.Cos(angle * Mathf.Deg2Rad),
					body.position.y - radius * Mathf.Sin(angle * Mathf.Deg2Rad),
					body.position.z);

				this.originPoint = rayOrigin;

				float diffY = Mathf.Abs(hit.point.y - rayOrigin.y);

				if (diffY <= 0.3f)
				{
					// Reflects a straight-down vector off the surface normal and halves its angle
					// from straight up, taking the sign from the reflection's x. On flat ground
					// the reflection points up, so the angle is 0, the sign is +1 and the next
					// point lies 0.5 right of the contact.
					Vector2 barBasedDir = new Vector2(hit.point.x, hit.point.y + 1f);
					Vector2 downVector = hit.point - barBasedDir;
					Vector2 reflectPoint = Vector2.Reflect(downVector, hit.normal);

					Vector3 fromDot = barBasedDir - hit.point;
					float angle2 = Vector3.Angle(fromDot, reflectPoint) / 2f;
					float side = 0;

					if (reflectPoint.x > 0)
					{
						side = -1f;
					}
					else
					{
						side = 1f;
					}

					angle2 *= side;

					this.nextPosition = new Vector3(
						hit.point.x + Mathf.Cos(angle2 * Mathf.Deg2Rad) * 0.5f,
						hit.point.y + Mathf.Sin(angle2 * Mathf.Deg2Rad) * 0.5f,
						0f);




					Debug.DrawLine(barBasedDir, hit.point, Color.gray);
					Debug.DrawRay(hit.point, reflectPoint, Color.black);
					Debug.Log("Angle normal = " + angle2);
					Debug.DrawLine(center.position, rayOrigin, Color.green);
					Debug.DrawLine(hit.centroid, hit.point, Color.red);

					return true;   
				}           
			}

		}

		return false;
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawSphere(this.originPoint, 0.025f);
		Gizmos.DrawSphere(this.hit.point, 0.025f);
		Gizmos.DrawSphere(this.nextPosition, 0.05f);
	}
}
