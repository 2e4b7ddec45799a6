/*
 * Lays out party character icons in a row under this object, each as a ListItem prefab scaled to
 * 0.8. The icons are display-only: selection, clicks and the party icon are switched off. The
 * leader icon is named "character0" and any other icon is named from its list index plus one, so a
 * leader at index 0 is followed by "character2" and "character3". SetFriendCharacter adds one more
 * icon, named "character6", at the origin.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Quest
{
	public class QuestFaceContainer : MonoBehaviour {

		private List<BEPlayerCharacterInfo> partyCharacterList;

		// Use this for initialization
		public void Start () 
		{
		
		}

		public void SetCharacterList(List<BEPlayerCharacterInfo> characterList)
		{
			float x = 112f;
			this.partyCharacterList = characterList;

			for(int i = 0; i < characterList.Count; i++) {
				GameObject characterItem = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
				if(characterList[i].partyPosition == BEPlayerCharacterInfo.partyLeaderPosition){
					characterItem.name = String.Format("character{0}", 0);
				}else{
					characterItem.name = String.Format("character{0}", i + 1);
				}
				characterItem.transform.parent = this.gameObject.transform;
				characterItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				// The first two slots are 112 apart and later ones 103 apart: index 0 is at 0,
				// index 1 at 112, index 2 at 215 and index 3 at 318.
				if(i > 1) {
					x = 112f + 103 * (i - 1);
				} else {
					x = 112f * i;
				}
				characterItem.transform.localPosition = new Vector3(x, 0f, 0f);

				ListItem listItem = characterItem.GetComponent<ListItem>();
				listItem.SetItemData(characterList[i], ItemType.Character, SortType.Level);
				listItem.itemImage.SetDimensions(100, 100);
				listItem.isSelected = false;
				listItem.allowClick = false;
				listItem.partyIcon.gameObject.SetActive(false);
			}
		}

		public void SetFriendCharacter(BEPlayerCharacterInfo friendCharacter) {
			GameObject characterItem = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
			characterItem.name = String.Format("character{0}", 6);
			characterItem.transform.parent = this.gameObject.transform;
			characterItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			
			characterItem.transform.localPosition = new Vector3(0f, 0f, 0f);

			ListItem listItem = characterItem.GetComponent<ListItem>();
			listItem.SetItemData(friendCharacter, ItemType.Character, SortType.Level);
			listItem.isSelected = false;
			listItem.allowClick = false;
			listItem.partyIcon.gameObject.SetActive(false);
		}
	}
}
