/*
 * Holds cross-scene player state in one shared object, created lazily and reached through
 * GetInstance. Screens set and read its loose fields. It also keeps two keyed selection maps, one
 * for equipment and one for units, and each entry is flagged as base or material. Insert adds an
 * entry only when its id is new. The Clear*Material methods drop every non-base entry and keep the
 * base one, and the Clear*DataState methods empty a map entirely.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Scenario;
using Game.GlobalData;
using BattleResponse = Game.Api.Model.BattleResponse;

namespace Game.Scene
{
	public class PlayerSceneData
	{
        public const int EnhanceMaterialMaxNum = 5;
        public int specailQuestClickedItemGroupId = -1;
        public int playerChangedItemId = -1;// 记录玩家切换装备遗物的新的item id
        public List<int> playerRemovedItemIds;// 记录玩家切换装备遗物的旧的item id
        public string rankingName = string.Empty;
        public string friendInfoID = null; //搭配上一场景可按下的按钮内要记住的友人ID.
        public int partyIndex;

        public bool questIsInSpecial = false;
        public bool questIsCrusade = false;

        public bool isBattleFinishing = false;
        public bool isQuestSpecial = false;

		public BattleResponse.Battle.BattlePlayerCharacter guestBattleInfo = null;

        private bool _isTutorialLogin = false;

        public bool isTutorialLogin
        {
            get { return _isTutorialLogin; }
            set { _isTutorialLogin = value; }
        }

        /// <summary>
        /// Private, so GetInstance is the only way to get an object. It creates both maps and the
        /// removed-id list, sets the temporary ids to 0 and starts itemComposeSelectIndex at -1.
        /// </summary>
        private PlayerSceneData()
        {
            equipmentState = new Dictionary<string, SceneEquipmentData>();
            unitState = new Dictionary<string, SceneUnitData>();
            tempWorldId = 0;
            tempCharpterId = 0;
            tempQuestGroupId = 0;
            itemComposeSelectIndex = -1;
            isRestartApp = false;
            playerRemovedItemIds = new List<int>();
        }

        private static PlayerSceneData instance = null;
		/// <summary>
		/// Creates the object on the first call and returns that same object on every later call,
		/// so the state outlives individual scenes.
		/// </summary>
		public static PlayerSceneData GetInstance()
		{
			if(instance == null)
			{
				instance = new PlayerSceneData ();
			}
			return instance;
		}
	
		private Dictionary<string, SceneEquipmentData> equipmentState = null;

		private Dictionary<string, SceneUnitData> unitState = null;

        public List<BEEquipmentItemOrMaterial> tempPackageList; //  装备包的随机数据
        public List<BEEquipmentItem> tempInventoryItemList;// 在此处用于求装备包的合成结果, 因为合成结果需要存储. 
        public List<BEDish> tempInventoryDishList;// 在此处用于求厨房的合成结果

        public MonoBehaviour itemPackeSelectedItem; // 装备包对应的 UI组件. 
        public int itemComposeSelectIndex;// 不是 item_id, 同上.

        public int tempWorldId;
        public int tempCharpterId;
        public int tempQuestGroupId;
        public bool isRestartApp;
        public bool isQuestRetire;//クエストリタイヤをしたかどうか
        public bool isMapStrategy;
        public bool isHunterRankUp;
        public bool isHunterClear;
        public int current_player_total_ranking;
        public bool hasShownNotificationPopUpOnMypage;

		/// <summary>
		/// Adds an entry only when its key is absent, so inserting the same id twice keeps the
		/// first entry and its base flag. A base entry is stored as not clickable and a material
		/// entry as clickable.
		/// </summary>
		public void InsertEquipmentDataState(int equipmentId,bool baseEquipment)
		{
			if(equipmentState != null)
			{
				if(!equipmentState.ContainsKey(GetEquipmentKeyString (equipmentId)))
				{
					SceneEquipmentData data = new SceneEquipmentData();
					data.equipmentId = equipmentId;
					data.baseEquipment = baseEquipment;
					data.allowClick = !baseEquipment;
					equipmentState.Add(GetEquipmentKeyString (equipmentId), data);
				}
			}
		}
		public SceneEquipmentData GetEquipmentDataState(int equipmentId)
		{
			if(equipmentState != null && equipmentState.ContainsKey (GetEquipmentKeyString (equipmentId)))
			{
				return equipmentState[GetEquipmentKeyString (equipmentId)];
			}
			return null;
		}
		public void ClearEquipmentMaterial()
		{
			// Copies the values first, because removing from the dictionary while enumerating its
			// own Values collection would throw.
			List<SceneEquipmentData> dataList = new List<SceneEquipmentData>(equipmentState.Values);
			for(int i = dataList.Count - 1; i >= 0; i--)
			{
				SceneEquipmentData data = dataList[i];
				if(data != null && !data.baseEquipment)
				{
					equipmentState.Remove(GetEquipmentKeyString (data.equipmentId));
				}
			}
		}
		/// <summary>
		/// Returns a new list of the current entries, so adding to or removing from that list
		/// leaves the map unchanged.
		/// </summary>
		public List<SceneEquipmentData> GetAllSelectedEquipment()
		{
			return new List<SceneEquipmentData>(equipmentState.Values);
		}
		public void ClearEquipmentDataState()
		{
			if(equipmentState != null)
			{
				equipmentState.Clear();
			}
		}
		/// <summary>
		/// Builds the map key from the id; for example, 42 gives equipment_scene_data_42. Insert,
		/// lookup and removal all go through this method, so equal ids always reach the same entry.
		/// </summary>
		public string GetEquipmentKeyString(int equipmentId)
		{
			return string.Format ("equipment_scene_data_{0}", equipmentId);
		}

		/// <summary>
		/// Follows the same rule as InsertEquipmentDataState, and each new unit entry also starts
		/// as selected.
		/// </summary>
		public void InsertUnitDataState(int unitId,bool baseUnit)
		{
			if(unitState != null)
			{
				if(!unitState.ContainsKey(GetUnitKeyString (unitId)))
				{
					SceneUnitData data = new SceneUnitData();
					data.unitId = unitId;
					data.baseUnit = baseUnit;
					data.selected = true;
					data.allowClick = !baseUnit;
					unitState.Add(GetUnitKeyString (unitId), data);
				}
			}
		}
		public SceneUnitData GetUnitItemState(int unitId)
		{
			if(unitState.ContainsKey (GetUnitKeyString (unitId)))
			{
				return unitState[GetUnitKeyString (unitId)];
			}
			return null;
		}
		/// <summary>
		/// Keeps base units and removes the rest, copying the values first for the same reason as
		/// ClearEquipmentMaterial.
		/// </summary>
		public void ClearUnitMaterial()
		{
			List<SceneUnitData> dataList = new List<SceneUnitData>(unitState.Values);
			for(int i = dataList.Count - 1; i >= 0; i--)
			{
				SceneUnitData data = dataList[i];
				if(data != null && !data.baseUnit)
				{
					unitState.Remove(GetUnitKeyString (data.unitId));
				}
			}
		}
		public List<SceneUnitData> GetAllSelectedUnit()
		{
			return new List<SceneUnitData>(unitState.Values);
		}
		public void ClearUnitDataState()
		{
			if(unitState != null)
			{
				unitState.Clear();
			}
		}
		public string GetUnitKeyString(int unitId)
		{
			return string.Format ("unit_scene_data_{0}", unitId);
		}
	}
}
