using UnityEngine;

/// <summary>
/// Attach this script to a bone that should be used as an attachment point.
/// It provides the ability to attach items directly to body parts of the skeleton.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified model prefab to this bone.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again is a no-op that returns the existing child. Passing null
		// only removes the current child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// The local transform is reset after parenting so the model sits exactly on the
				// bone and follows its position, rotation and scale.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
