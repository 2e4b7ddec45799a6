/*
 * Coroutine that configures a SkeletonAnimation on an object and puts it on layer 9. Human spines
 * get new skeleton JSON, a scale, a reset, a ready animation and a weapon avatar. Other spines get
 * a scale, a reset and an attack mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpineObjectCreator : MonoBehaviour
    {
        public virtual IEnumerator Create(GameObject go, TextAsset textAsset, AtlasAsset atlasAsset, SpineResourceName spineResourceName, int weaponCategoryID, bool isHuman, float scale)
        {
            var sa = go.GetComponent<SkeletonAnimation>();
            SkeletonDataAsset sda = sa.skeletonDataAsset;

            // Without a data asset nothing else can be set, so the object only gets layer 9.
            if (sda == null)
            {
                go.layer = 9;
                yield break;
            }

            if (isHuman == true)
            {
                sda.skeletonJSON = textAsset;
                // The animation is cleared before Reset, and the ready animation (motion resource
                // name plus "_Ready_A") is set after Reset rebuilds the skeleton from the new
                // JSON.
                sa.AnimationName = string.Empty;
                sa.skeletonDataAsset.scale = scale;
                sa.Reset();
                sa.AnimationName = ( spineResourceName.motionResourceName + "_Ready_A" );

                BattleWeaponAvatarSetter battleWeaponAvatarSetter = new BattleWeaponAvatarSetter();
                battleWeaponAvatarSetter.SetWeaponAvatar(go, atlasAsset, spineResourceName);
            }
            else
            {
                sda.scale = scale;
                sa.Reset();

                // A BattlePlayerAnimation must already be on the object, for example one added by
                // SpineAnimationCreator.
                BattlePlayerAnimation battlePlayerAnimation = go.GetComponent<BattlePlayerAnimation>();
                BattlePlayerAttackModeSetter battlePlayerAttackModeSetter = new BattlePlayerAttackModeSetter();
                battlePlayerAnimation.attackMode = battlePlayerAttackModeSetter.SetBattlePlayerAttackMode(spineResourceName.attackDistanceType);
            }

            go.layer = 9;

            yield return 1;
    }
}
