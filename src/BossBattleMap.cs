/*
 * Holds six boss NPC slots and the top and bottom background of one section of the boss battle
 * map. Stages go into slots by quest order: orders 1 to 6 map to slots 0 to 5, and the pattern
 * repeats. Bonus stages are created from a prefab under this map. DrawLine should run after the
 * NPCs are initialized, since it draws only from NPCs that Init has activated.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Language;
using Game.Scene;
using Game.Scene.Common;
using Game.Util;
using UnityEngine;

public class BossBattleMap : MonoBehaviour
{
    /// <summary>
    /// BossBattleNPC
    /// </summary>
    public BossBattleNPC[] bossBattleNPCArrayList;
	
    /// <summary>
    /// map上MapBase
    /// </summary>
    public UITexture mapTopBg, mapBottomBg;

    /// <summary>
    /// mapの順番
    /// </summary>
    public int m_orderNum;

    /// <summary>
    /// 現在のターゲットステージ
    /// </summary>
    private BossBattleNPC currentStage;
	
	public BossBattleMap(){}

    void Start(){}

    void Update(){}
    
    /// <summary>
    /// 初期化します
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="nextBossBattleNPC"></param>
    public void Init(Stage stage, BossBattleNPC nextBossBattleNPC, bool isBoss)
    {
        if (stage.quest_order < 0) {
            return;
        }

        // quest_order 8 picks slot (8-1)%6 = 1. Indexes up to 5 are used, so the array needs six
        // entries.
        var currentStage = bossBattleNPCArrayList[(stage.quest_order - 1) % 6];

        if (nextBossBattleNPC == null) {
            currentStage.Init(stage, null, isBoss);
        } else {
            currentStage.Init(stage, nextBossBattleNPC, isBoss);
        }
    }

    /// <summary>
    /// ボーナスステージを初期化します
    /// </summary>
    /// <param name="i"></param>
    /// <param name="bonusStage"></param>
    public void InitBonusStages(int i, Stage bonusStage)
    {
        var parent = transform;
        // Each bonus stage is named from i and parented to this map, which BossBattleBonusStage
        // relies on when it adds its parent's position on tap.
        var instantiateObject = InstantiateUtil.InstantiateObject("Bonus_stg" + i, "prefab/BossBattleBonusStage", Vector3.zero, Vector3.one, parent);
        var ultraCreateTicketStage = instantiateObject.GetComponent<BossBattleBonusStage>();
        ultraCreateTicketStage.Init(bonusStage);
    }

    /// <summary>
    /// ボスNPCを取得します
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public BossBattleNPC GetBossBattleNPC(int index)
    {
        // Uses the same slot mapping as Init, so index 7 returns slot 0.
        return bossBattleNPCArrayList[(index - 1) % 6];
    }

	/// <summary>
    /// 背景を描画
    /// </summary>
    /// <param name="imageName"></param>
    public void InitMapBg(string imageName)
    {
        // Both halves come from one base name with _top and _bottom appended.
        mapTopBg.mainTexture = BossBattlePage.GetTexture (imageName + "_top");
        mapBottomBg.mainTexture = BossBattlePage.GetTexture (imageName + "_bottom");
    }
    
    /// <summary>
    /// 初期化したステージ間の線を描画します
    /// </summary>
    public void DrawLine()
    {
        foreach (var item in bossBattleNPCArrayList)
        {
            // NPCs are hidden in Awake and activated only by Init, so slots without a stage are
            // skipped.
            if (item.gameObject.activeSelf)
            {
                item.DrawLine();
            }
        }
    }
}
