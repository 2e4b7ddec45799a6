/*
 * Plain data row for an attached-effect category, holding its value type, debuff priority,
 * equipment display type and the media, effect, sound and whole-screen effect resource names.
 */
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Player;

namespace Game.MasterEntities
{
public class MAttachedEffectCategory {
        public int ID;
		/* 付加効果分類名 */
		public string name;
		/** 1：int、2：float*/
		public int attached_effect_type;
		/** 1(1000:小ダメージ, 1100:小回復) > 2(2000:HP回復...)のように基本システムで定義。
		無い場合は別では1で定義。*/
		public int debuff_priority;
		/* 使うメディアの種類（js形式)*/
		public string media_info;
		/** 1：武器生成、2：装飾品生成用（付加効果を画面表示する際に使う）*/
		public int equipment_attached_effect_type;
		/** 装備画面の付加効果表示文字にも表示する予定です。*/
		public string effect_resource_name;
		public string sound_resource_name;
		/** 画面全体にかかる付加効果用エフェクトリソース名*/
		public string whole_effect_resource_name;
}
}
