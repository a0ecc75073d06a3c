/*
 * Transform helpers for finding a named descendant and attaching a child with a reset local pose.
 */
using UnityEngine;

namespace Utilities
{
public class BoneHelper : MonoBehaviour
{
	/// <summary>
	/// Checks all direct children before descending, so a matching child at a shallower level wins
	/// over a deeper match found earlier in child order. Returns null when nothing matches.
	/// </summary>
	public static Transform getBone(string bone, Transform parent)
	{
		//first level: find in children
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform transform = parent.GetChild(i);
			if (transform.gameObject.name == bone)
			{
				return transform;
			}
		}

		//second level: use recursive method to find in deeper levels.
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = getBone(bone, parent.GetChild(i));
			if (child != null)
			{
				return child;
			}
		}

		return null;
	}

	public static void bindAndClear(Transform parent, Transform child)
	{
		// Sets the parent first, then resets the local scale, rotation and position, so the child
		// sits exactly at the parent's origin.
		child.parent = parent;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
		child.localPosition = Vector3.zero;
	}
}
}
