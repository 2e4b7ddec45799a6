/*
 * Configures a character GameObject for battle from a SpineResourceName. It sets the animation's
 * attack mode and action names, and copies the resource names and distance type into its
 * SpineAsset. For hero or friend sprites only, it clears a fixed list of weapon and shield slots
 * and then loads fresh region attachments from the given atlas into a subset of them. Attachments
 * that are missing or only 1x1 in size are skipped, so their slots stay empty after the clear. The
 * same instance keeps the loader and attachment component as fields between these steps.
 */
#region import

using UnityEngine;
using Spine;

#endregion

/// <summary>
/// Battle weapon avatar setter.
/// コードで武器アタッチメントを変更するクラス
/// </summary>
public class BattleWeaponAvatarSetter {

	/// <summary>
	/// Created only in the hero or friend branch; SetAttachment depends on it being set first.
	/// </summary>
	private AttachmentLoader attachmentLoader;
	private BattlePlayerAttachment battlePlayerAttachment;
	private string weapon_avatar_resource_name;
	private string motion_resource_name;


	/// <summary>
	/// Sets the weapon avatar.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="atlasAsset">Atlas asset.</param>
	/// <param name="spineResourceName">Spine resource name.</param>
	public void SetWeaponAvatar(GameObject go, AtlasAsset atlasAsset, SpineResourceName spineResourceName) {

		// The GameObject must already carry BattlePlayerAnimation and SpineAsset, because both are
		// used without a null check.
		BattlePlayerAnimation battlePlayerAnimation = go.GetComponent<BattlePlayerAnimation>();
		battlePlayerAnimation.motionResourceName = spineResourceName.motionResourceName;

		//戦闘で利用する情報
		//SpineResourceNameから戦闘用情報を変更
		battlePlayerAnimation.attackMode = new BattlePlayerAttackModeSetter().SetBattlePlayerAttackMode(spineResourceName.attackDistanceType);
		//攻撃モーション名
		battlePlayerAnimation.animationObject = new BattlePlayerActionSetter().SetBattlePlayerActionName(spineResourceName.motionResourceName);

		//武器アタッチメント変更用のクラスを追加(コードでアタッチメントを変更するため)
		battlePlayerAttachment = NGUITools.AddMissingComponent<BattlePlayerAttachment>(go);

		SpineAsset spineAsset = go.GetComponent<SpineAsset>();
		spineAsset.avatarResourceName = spineResourceName.avatarResourceName;
		spineAsset.motionResourceName = spineResourceName.motionResourceName;
		spineAsset.weaponAvatarResourceName = spineResourceName.weaponAvatarResourceName;
		spineAsset.attackDistanceType = spineResourceName.attackDistanceType;

		// 主人公か仲間のスプライトのみ武器アタッチメント変更を行う(敵のスプライトは対象外)
		if (spineAsset.isHeroOrFriend) {

			//アタッチメント変更用のクラスをインスタンス化
			attachmentLoader = new AttachmentLoader();

			//右効き武器、盾が指定されているので別アタッチメント名で左右をIdle(ready)+Guard時に変更する
			RemoveAttachment(battlePlayerAttachment.b_shield1);
			// Every listed slot is cleared before any is set, so a slot whose new attachment is
			// skipped does not keep an earlier weapon.
			RemoveAttachment(battlePlayerAttachment.b_weapon2A);
			RemoveAttachment(battlePlayerAttachment.b_weapon2B);

			//主人公のアタッチメント変更対応テストとして武器のみ(主人公)一旦初期化する
			RemoveAttachment(battlePlayerAttachment.weapon1A);
			RemoveAttachment(battlePlayerAttachment.weapon1B);
			RemoveAttachment(battlePlayerAttachment.b_weapon1A);
			RemoveAttachment(battlePlayerAttachment.b_weapon1B);
			RemoveAttachment(battlePlayerAttachment.shield1);
			RemoveAttachment(battlePlayerAttachment.weapon2A);
			RemoveAttachment(battlePlayerAttachment.weapon2B);
			// This slot and the two front or _2 slots below are cleared here but never set by this
			// method.
			RemoveAttachment(battlePlayerAttachment.b_weapon2B_2);

			//味方のみ。盾左武器左変更用のスロットを作って他処理で利用
			RemoveAttachment(battlePlayerAttachment.b_shield1_front);	//shield1用r_の略
			RemoveAttachment(battlePlayerAttachment.weapon2B_2);		//shield1用r_の略

			//---------------------------------------------------

			//主人公表示制御用
			SetAttachment(atlasAsset, battlePlayerAttachment.b_shield1, false);
			// The bool is passed on to AttachmentLoader.GetAttachment: true for the weapon1 group,
			// false for the b_ group and for shield1 and weapon2.
			SetAttachment(atlasAsset, battlePlayerAttachment.b_weapon2A, false);
			SetAttachment(atlasAsset, battlePlayerAttachment.b_weapon2B, false);

			//左利き武器用
			SetAttachment(atlasAsset, battlePlayerAttachment.weapon1A, true);
			SetAttachment(atlasAsset, battlePlayerAttachment.weapon1B, true);
			SetAttachment(atlasAsset, battlePlayerAttachment.b_weapon1A, true);
			SetAttachment(atlasAsset, battlePlayerAttachment.b_weapon1B, true);


			//右利き盾と武器
			SetAttachment(atlasAsset, battlePlayerAttachment.shield1, false);
			SetAttachment(atlasAsset, battlePlayerAttachment.weapon2A, false);
			SetAttachment(atlasAsset, battlePlayerAttachment.weapon2B, false);
		}
	}

	private void RemoveAttachment(string slotName) {
		battlePlayerAttachment.RemoveAttachment(slotName);
	}

	/// <summary>
	/// Loads the region from the atlas and stores it under the same name. A null result, or a
	/// region exactly 1x1 in width and height, is treated as absent and the slot is left as it is.
	/// </summary>
	private void SetAttachment(AtlasAsset atlasAsset, string attachmentName, bool isRight) {
		//ロード
		RegionAttachment attachment = attachmentLoader.GetAttachment(atlasAsset, attachmentName, isRight);
		//存在していなければ処理しない(ダミー武器が名前に入っている
		if (attachment == null || 
			(attachment.RegionWidth == 1.0F && attachment.RegionHeight == 1.0F)) {
			return;
		}
		battlePlayerAttachment.SetAttachment(attachmentName, attachment);
	}
}
