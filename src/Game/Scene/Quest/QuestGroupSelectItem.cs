/*
 * Header cell for a quest group that shows the group's name and "Quest" followed by its order, so
 * order 3 shows "Quest3".
 */
using Game.BusinessEntities;
using Game.Scene.Quest;
using UnityEngine;

namespace Game.Scene.Quest
{
	public class QuestGroupSelectItem : MonoBehaviour {

		public UILabel groupTitle;
		public UILabel groupOrder;
		
		private BEQuestGroup questGroup;

		// Use this for initialization
		private void Start ()
		{
		}
		
		public void SetQuestGroupInfo(BEQuestGroup group)
		{
			this.questGroup = group;
			this.groupTitle.text = questGroup.masterGroup.name;
			this.groupOrder.text = "Quest" + questGroup.masterGroup.quest_group_order;
		}
		
		
		public void OnItemClicked()
		{

		}

	}
}
