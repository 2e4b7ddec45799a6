/*
 * Ranking entries as received from the server: each names its group, owner type and member path
 * with paging parameters, and lists rank buttons that pair a name with a page number.
 */
using System.Collections.Generic;
using Game.Api.Model;

namespace Game.BusinessEntities
{
    public class BELGeneralRanking
    {
		public int m_general_ranking_group_id;
        public string name;
        public int owner_type;
		public string members_path;
        public BELGeneralRankingMemberParams members_params;
        public List<ButtonData> rank_buttons;
    }

    public class BELGeneralRankingMemberParams
    {
        public int page_size;
        public string owner_id;
        public string parent_owner_id;
    }

	public class ButtonData
	{
        public string name;
        public int page;
    }

}
