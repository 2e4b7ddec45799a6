/*
 * Computes where a battle effect is placed and how it is turned. Rotation follows the attacker's
 * ForwardRotation about Y. Whole-screen effects sit 200 units to one side of the camera and 100
 * above the center front friend position, and targeted effects sit at the target. Otherwise
 * position stays zero.
 */
using UnityEngine;

public class EfyuiTransform
{
	public Vector3 position;
	public Vector3 rotation;

	public EfyuiTransform() {
		
	}
}

public static class EfyuiTransformFetch
{
	public static EfyuiTransform GetTransform(BattlePlayer attacker, bool effectIsOppositeSideFromActor, bool isWhole, BattlePlayer target = null)
	{
		EfyuiTransform eft = new EfyuiTransform();
		eft.rotation = new Vector3(0, attacker.ForwardRotation, 0);
		if(isWhole) {
			Vector3 campos = Camera.main.transform.localPosition + new Vector3(GetWholeEffectOffsetX(attacker, effectIsOppositeSideFromActor), 0, 0);
			eft.position = new Vector3 (campos.x, BattlePosition.GetCenterFrontFriendPosition().y + 100f, 1);
		}
		else if(target != null){
			var pos = target.transform.localPosition;
			eft.position = new Vector3(pos.x, pos.y , 1);
		}

		return eft;
	}

	/// <summary>
	/// Friends get +200 on the opposite side and -200 otherwise; enemies get the mirror of this.
	/// </summary>
	static float GetWholeEffectOffsetX(BattlePlayer attacker, bool effectIsOppositeSideFromActor) {
		if(attacker is BattleFriend) {
			return effectIsOppositeSideFromActor ? 200f:-200f;
		}
		else {
			return effectIsOppositeSideFromActor ? -200f:200f;
		}
	}

}
