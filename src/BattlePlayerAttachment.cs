/*
 * Changes what is drawn in named slots of the Spine skeleton on this GameObject. The public
 * strings are slot names that default to their own field names.
 */
using Spine;
using UnityEngine;

public class BattlePlayerAttachment : MonoBehaviour
{
	private SkeletonAnimation skeletonAnimation;

	public string b_weapon2A = "b_weapon2A";

	public string b_weapon2B = "b_weapon2B";

	public string weapon1A = "weapon1A";

	public string weapon1B = "weapon1B";

	public string b_weapon1A = "b_weapon1A";

	public string b_weapon1B = "b_weapon1B";

	public string weapon2A = "weapon2A";

	public string weapon2B = "weapon2B";

	public string shield1 = "shield1";

	public string b_shield1 = "b_shield1";

	public string b_weapon2B_2 = "b_weapon2B_2";

	public string b_shield1_front = "b_shield1_front";

	public string weapon2B_2 = "weapon2B_2";

	public void SetAttachment(string slotName, RegionAttachment regionAttachment)
	{
		// The component is fetched on each call, so this works without prior setup. Updating the
		// cache and world transform makes the new attachment show at once. An unknown slot name
		// throws here.
		this.skeletonAnimation = base.gameObject.GetComponent<SkeletonAnimation>();
		this.skeletonAnimation.skeleton.FindSlot(slotName).Attachment = regionAttachment;
		this.skeletonAnimation.skeleton.UpdateCache();
		this.skeletonAnimation.skeleton.UpdateWorldTransform();
	}

	public void RemoveAttachment(string slotName)
	{
		this.skeletonAnimation = base.gameObject.GetComponent<SkeletonAnimation>();
		// Unlike SetAttachment, a missing slot is skipped.
		if (this.skeletonAnimation.skeleton.FindSlot(slotName) != null)
		{
			this.skeletonAnimation.skeleton.SetAttachment(slotName, null);
		}
	}

	public string GetAttachment(string slotName)
	{
		// Uses the component cached by an earlier SetAttachment or RemoveAttachment call. An empty
		// slot throws on Attachment.Name.
		return this.skeletonAnimation.skeleton.FindSlot(slotName).Attachment.Name;
	}
}
