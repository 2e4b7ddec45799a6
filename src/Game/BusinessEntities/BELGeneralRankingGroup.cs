/*
 * Data shapes for ranking group replies. A group holds its id, name, start_at and end_at as
 * untyped objects, and a list of rankings, each pointing at a member path with paging parameters.
 */
using System.Collections.Generic;
using Game.Api.Model;

namespace Game.BusinessEntities
{
    public class BELGeneralRankingGroup
    {
		public int m_general_ranking_group_id;
        public object start_at;
        public object end_at;
        public string name;
        public List<Ranking> rankings;
        public bool is_summary_executing;
    }

    public class Ranking
    {
        public int m_general_ranking_group_id;
        public string name;
        public int owner_type;
        public int rank;
        public string rank_value;
        public string rank_value_unit;
        public string members_path;
        public MembersParams members_params;
    }

    public class MembersParams
    {
        public int page_size;
        public string owner_id;
    }
}
