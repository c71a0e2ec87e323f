/*
 * Keeps at most one instantiated prefab as a child of this transform and replaces it when a
 * different prefab is attached.
 */
using UnityEngine;

/// <summary>
/// Script expected to be on the model -- the point on the model where it should be attached when equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again is a no-op that returns the existing child; a null
		// prefab removes the current child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Destroy the current child
			if (mChild != null) Destroy(mChild);

			// If the item has a prefab associated with it, instantiate it
			if (mPrefab != null)
			{
				var point = transform;
				mChild = Instantiate(mPrefab, point.position, point.rotation) as GameObject;
				var childTransform = mChild.transform;
				childTransform.parent = point;
				// Resets local values after parenting so the instance sits exactly on the point,
				// with its rotation and unit scale.
				childTransform.localPosition = Vector3.zero;
				childTransform.localRotation = Quaternion.identity;
				childTransform.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
