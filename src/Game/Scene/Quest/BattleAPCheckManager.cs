/*
 * Controls entry into a quest. A locked quest first opens an unlock popup, and a successful unlock
 * continues the check. Next come stamina and inventory capacity, and each failure shows its own
 * popup. The caller's callback and the quest are kept in static fields so the popup's callback can
 * continue, and a second check started before the first finishes replaces them. In the player's
 * special quest state the stamina and inventory checks are skipped and the callback fires
 * directly.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Scene.Quest;
using Game.BusinessEntities;
using System;
using Game.Language;

namespace Game.Scene.Quest{

public class BattleAPCheckManager {
	public static Game.BusinessEntities.BEQuest sQuest;
	public static bool unlocking;

	public static BattleAPCheckFunctionDel delegateFunction = null;

	public BattleAPCheckManager() {

	}
		
	public static void PresentNotEnoughAPPopup(){
		GameObject customDialog = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/QuestAPFailedDlg"));

		customDialog.name = "QuestAPFailedDlg";
		QuestAPFailedDlg script = customDialog.GetComponent<QuestAPFailedDlg>();
		SceneController.GetInstance().PushInWindowPopupAtLayer(customDialog,new Vector3(0f,0f,0f),new Vector3(1f,1f,1f));
	}

    public static void CheckCanBattleForQuest(BattleAPCheckFunctionDel delegateFunction2, BEQuest quest)
    {
        delegateFunction = delegateFunction2;
		sQuest = quest;
		// Cleared so that a direct check reports no unlock; Unlocked sets it before continuing.
		unlocking = false;
		if(sQuest.isLocked){
			GameObject panel = InstantiateUtil.InstantiateObject("QuestSpecialKeyNotEnoughPopup", "prefab/QuestSpecialKeyNotEnoughPopup", Vector3.zero, Vector3.one);
			panel.GetComponent<QuestSpecialKeyNotEnoughPopup>().SetQuest(quest);
			panel.GetComponent<QuestSpecialKeyNotEnoughPopup>().delegateFunction = new QuestSpecialKeyNotEnoughPopup.QuestSpecialKeyPopupUnlocked(Unlocked);
			SceneController.GetInstance().PushInWindowPopupAtLayer(panel, new Vector3(0f,137.8f,0f), Vector3.one);
		}else{
			CheckApETC(delegateFunction2, quest);
		}
    }

	/// <summary>
	/// Called by the unlock popup; it continues with the stored callback and quest and passes the
	/// unlock response along.
	/// </summary>
	public static void Unlocked(bool succeed, object response){
		unlocking = true;
		CheckApETC(delegateFunction, sQuest, response);
	}

    /// <summary>
    /// Returns true only when every check passes. The callback invoked is the stored static one,
    /// and only outside the special state.
    /// </summary>
    public static bool CheckAp(BattleAPCheckFunctionDel delegateFunction2, BEQuest quest, object response = null)    
    {
		int maxAp = BEPlayerInfoManager.GetPlayerInfo().maxHp;
		int actualAp = BEPlayerInfoManager.GetPlayerInfo().GetActualHP();

		int requireAp = quest.masterQuest.required_stamina;
		// Even with stamina over the maximum, a quest that needs more than the maximum is refused,
		// e.g. max 100, actual 150, required 120.
		if (actualAp > maxAp && actualAp >= requireAp && requireAp > maxAp)
		{
			//AP超过最大AP且为应该消耗AP的限定
			//想消耗的AP数量要多余最大AP才能开始该quest
			SceneController.GetInstance().ShowMessagePopup(1,LanguageJP.QuestApNotEnoughTitle, LanguageJP.QuestMaxApNotEnoughMessage,null);
			return false;
		}

		// A requirement above the maximum gets its own message, checked before plain shortage.
		if(maxAp < requireAp){
			SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.QuestApNotEnoughTitle, LanguageJP.QuestApNotEnoughMessage, null);
			return false;
		}

		if (actualAp < requireAp)
		{
			PresentNotEnoughAPPopup();
			return false;
		}

        if (!CheckPackage())
        {
            return false;
        }
        //对于周回特殊处理，到这里不会发起再战请求，所以不进行剩余扫荡次数的判断
        if (!PlayerSceneData.GetInstance().questIsInSpecial && delegateFunction != null)
        {
            delegateFunction(unlocking, response);
        }
        return true;
    }

    /// <summary>
    /// Checks the four inventories in a fixed order and reports only the first one whose capacity
    /// is below its current count. The character inventory must also have room for one more
    /// character.
    /// </summary>
    public static bool CheckPackage()
    {
        bool bFull = false;
        PackageType pType = PackageType.Equipment;
        if (BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount < BEPlayerInfoManager.GetCharactersList().Count + 1)
        {
            bFull = true;
            pType = PackageType.Character;
        }
        else if (BEInventoryManager.GetItemInventoryCount()._total_amount < BEDishDataManager.GetAllDishesOfPlayer().Count + BEDishDataManager.GetAllPlayerIngredients().Count)
        {
            bFull = true;
            pType = PackageType.Item;
        }
        else if (BEInventoryManager.GetEquipmentInventoryCount()._total_amount < BEEquipmentDataManager.GetAllEquipments(EquipmentType.Default).Count)
        {
            bFull = true;
            pType = PackageType.Equipment;
        }
        else if (BEInventoryManager.GetMeterialInventoryCount()._total_amount < BEItemManager.GetAllMaterials().Count)
        {
            bFull = true;
            pType = PackageType.Meterial;
        }

        if (bFull)
        {
            GameObject customDialog = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/PackageFullPopUp"));

            customDialog.name = "packageFull";
            PackageFull script = customDialog.GetComponent<PackageFull>();
            script.setType(pType);
            SceneController.GetInstance().PushInWindowPopupAtLayer(customDialog, Vector3.zero, Vector3.one);
            return false;
        }

        return true;
    }

    /// <summary>
    /// In the special state the callback fires with the current unlock flag; otherwise the full
    /// stamina and inventory check runs.
    /// </summary>
    private static void CheckApETC(BattleAPCheckFunctionDel delegateFunction2, BEQuest quest, object response = null) {
        if(PlayerSceneData.GetInstance().questIsInSpecial){
            if(delegateFunction != null){
                delegateFunction(unlocking, response);
            }
        }else{
            CheckAp(delegateFunction2, quest, response);
        }
    }

    public delegate void BattleAPCheckFunctionDel(bool isUnlocking,object response);
}
//end namespace
}
