/*
 * Base class for using an item in battle. It has virtual hooks for applying the item and checking
 * whether it can be used, plus a helper that plays the item's effect on the player and on the
 * player's panel button.
 */
using Game;
using Game.Api.Model.BattleResponse.Player;
using Game.MasterEntities;
using UnityEngine;
using GlobalData = Game.GlobalData;

public class MedicineBase
{
	public virtual bool Calculation(BattlePlayer battleplayer, BattleItem battleItem)
	{
		return true;
	}

	/// <summary>
	/// By default the item cannot be used, so a subclass must override this to allow it.
	/// </summary>
	public virtual bool CheckIsCanUse(BattlePlayer battleplayer, BattleItem battleItem)
	{
		return false;
	}

	protected virtual void CreateItemUseEffect(BattlePlayer battleplayer, BattleItem battleItem)
	{
		// Looks up the dish effect group for the item id, then that group's entry in the item
		// effect table.
		MDishEffectGroup mDishEffectGroupByItemId = GlobalData.MasterData.GetMDishEffectGroupByItemId(battleItem.m_item_id);
		MItemEffect mItemEffect = GlobalData.MasterData.itemEffectHb[mDishEffectGroupByItemId.m_item_effect_id] as MItemEffect;
		if (string.IsNullOrEmpty(mItemEffect.effect_resource_name))
		{
			return;
		}
		// The first copy goes into the battle scene's effect node, 0.15 above the player.
		EffectManager.Instance.InstantiateEffect(mItemEffect.effect_resource_name, new Vector3(battleplayer.gameObject.transform.localPosition.x, battleplayer.gameObject.transform.localPosition.y + 0.15f, battleplayer.gameObject.transform.localPosition.z - 1999f), Vector3.one, GameObject.Find("Battle/Effect").transform, null);
		// The second copy sits on the panel button and is switched, with all its children, to the
		// uniswf layer once created.
		EffectManager.Instance.InstantiateEffect(mItemEffect.effect_resource_name, new Vector3(battleplayer.battlePanelButton.transform.localPosition.x, battleplayer.battlePanelButton.transform.localPosition.y, 0f), Vector3.one, GameObject.Find("battlePanel").transform, (GameObject ef) => BattleSceneUtil.ChangeLayerRecursively(ef.transform, LayerMask.NameToLayer("uniswf")));
	}
}
