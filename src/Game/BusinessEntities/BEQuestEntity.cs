/*
 * Abstract base for quest entries: subclasses supply RefreshSubDatas and IsNew, while CompareTo
 * returns 0 for any argument, treating every pair as equal.
 */
using System;
using Game.MasterEntities;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public abstract class BEQuestEntity : IComparable
    {
        //プレイヤーが用意必要なキー　強襲クエスト専用　
        public int player_key_item_num;
        
        public bool isLocked;
        public bool isCleared;

        public abstract void RefreshSubDatas();

        public abstract bool IsNew();

        protected BEQuestEntity()
        {
        }

        public int CompareTo(object obj)
        {
            return 0;
        }
    }    
}
