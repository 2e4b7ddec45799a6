/*
 * Battle-side player with items, characters and player info. PrepareData passes the preparation on
 * to each character in the list.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Api.Model.BattleResponse.Battle;
using System.Collections.Generic;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattlePlayer : BattleEntity
    {
        public List<BattleItem> item;

        public List<BattlePlayerCharacter> characters;

        public BattlePlayerInfo player;

        #region データ準備
        public override void PrepareData()
        {
            // A null character list leaves nothing to prepare.
            if (characters != null) {
                // For a tutorial player with guest battle info set, the guest is appended before
                // the loop so that it is prepared with the rest. Each call appends the guest
                // again.
                if (Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer() &&
                   Game.Scene.PlayerSceneData.GetInstance().guestBattleInfo != null) {
                    characters.Add(Game.Scene.PlayerSceneData.GetInstance().guestBattleInfo);
                }
                foreach (BattlePlayerCharacter a in characters) {
                    a.PrepareData();
                }
            }
        }
        #endregion
    }
}
