/*
 * Builds one party page of five PartyMember slots and turns touches on them into party edits.
 * SetPlayerPartyCharacters stores the page index and character list, spawns the slots at fixed
 * positions, fills the slot for each character and then starts leader glows. Holding a filled slot
 * still opens the unit detail, and a click opens the unit selection list. PartyCompile later calls
 * SetSelectedUnit with the chosen id, which edits the list, refreshes the slots and recomputes the
 * cost label. floatAlpha advances here every frame and is read by each slot.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween.Core;

using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
	public class PartyMemberContainer : MonoBehaviour 
	{
		public List<GameObject> members;
		public List<BEPlayerCharacterInfo> partyCharacterList;
		public int partyContainerIndex = 0;
		
		private int pressingIndex = -1;
		/// <summary>
		/// Index is the party position: 0 is the centre slot, 1 and 3 top right and left, 2 and 4
		/// bottom right and left.
		/// </summary>
		private List<Vector3> memberPositions;
		private GameObject partyCompile;
		private List<int> partyIds;
		private bool isPressing = false;
		/// <summary>
		/// Time.time when the current press began; it sets the 0.4 s hold threshold.
		/// </summary>
		private float beginTime = 0;
		private Vector3 mousePosition;
				
		[HideInInspector]
		public float floatAlpha = 0.0f;
		[HideInInspector]
		public bool isSelected = false;
		
		/// <summary>
		/// Static, so opening the detail from any page blocks clicks on every page; nothing here
		/// sets it back.
		/// </summary>
		public static bool isDetail = false;
		
		/// <summary>
		/// Assumes PartyCompile is the fourth ancestor (slot parent, scroll panel, grid, then
		/// PartyCompile). ScreenViewIsDragging and SetSelectedUnit use this reference.
		/// </summary>
		void Start () 
		{			
			GameObject tempgo = gameObject.transform.parent.gameObject;
			GameObject scrollPanel = tempgo.transform.parent.gameObject;
			GameObject grid = scrollPanel.transform.parent.gameObject;
			partyCompile = grid.transform.parent.gameObject;			
	 	}
		
		public IEnumerator SetPlayerPartyCharacters (int index, List<BEPlayerCharacterInfo> characters)
		{
			partyContainerIndex = index;
			partyCharacterList = characters;			
			yield return StartCoroutine (InitializePartyMemberFrame());
		}

		IEnumerator InitializePartyMemberFrame() 
		{
			memberPositions = new List<Vector3> ();
			
			Vector3 memberPos1 = new Vector3(0,-18, -1);
			memberPositions.Add (memberPos1);
			Vector3 memberPos2 = new Vector3(195, 158,0);
			memberPositions.Add (memberPos2);
			Vector3 memberPos3 = new Vector3(195, -195,-2);
			memberPositions.Add (memberPos3);	
			Vector3 memberPos4 = new Vector3(-195, 158,0);
			memberPositions.Add (memberPos4);
			Vector3 memberPos5 = new Vector3(-195, -195,-2);
			memberPositions.Add (memberPos5);

			members = new List<GameObject>();
			for (int i = 0; i < 5; i++)
			{
				GameObject partyMember = (GameObject)Instantiate (Resources.Load ("prefab/PartyMember"));
				partyMember.name = string.Format("PartyMember{0}", i);
				partyMember.layer = 11;
				partyMember.transform.parent = gameObject.transform;
				partyMember.transform.localScale = new Vector3(1,1,1);
				partyMember.transform.localPosition = memberPositions[i];
				partyMember.GetComponent<PartyMember>().memberIndex = i;
				UIEventListener.Get(partyMember).onClick = ClickMember;
				UIEventListener.Get(partyMember).onPress = PressMember;
				members.Add(partyMember);
			}
			
			// Each character's partyPosition indexes members directly, so it must be 0 to 4.
			for(int i = 0; i < partyCharacterList.Count; i++)
			{
				BEPlayerCharacterInfo character = partyCharacterList[i];
				int pos = character.partyPosition;
				if (members[pos] != null)
				{
					yield return StartCoroutine(members[pos].GetComponent<PartyMember>()
					                            .SetPartyCharacter(partyCharacterList, members[pos], character, partyContainerIndex, false));
				}
			}
			// Glows start only after every slot has been filled.
			for(int i = 0; i < partyCharacterList.Count; i++)
			{
				BEPlayerCharacterInfo characterTemp = partyCharacterList[i];
				int pos = characterTemp.partyPosition;
				PartyMember tempMem = members[pos].GetComponent<PartyMember>();
				if(tempMem != null && tempMem.isShowLeaderEffect)
				{
					yield return StartCoroutine(tempMem.StartLeaderSkillEffect());
				}
			}
		}
		
		void Update()
		{
			// Fixed step per frame, so the pulse speed depends on frame rate.
			floatAlpha += 0.01f;
			if (isPressing)
			{
				if (pressingIndex != -1)
				{
					Vector3 temp = Input.mousePosition;
					// The press counts as a hold only while the pointer stays under 5 pixels from
					// where it began on both axes. Clearing isPressing first makes the detail open
					// once per press.
					if (Mathf.Abs (temp.y - mousePosition.y) < 5 && Mathf.Abs (temp.x - mousePosition.x) < 5)
					{
						if(Time.time - beginTime >= 0.4f)
						{
							isPressing = false;
							CharacterLongPressedAt(pressingIndex);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Ignored while a party edit is running. Opens the unit detail for the slot's character
		/// and pushes it onto the scene stack.
		/// </summary>
		void CharacterLongPressedAt(int index)
		{
			if(isSelected)
			{
				return;
			}
			isDetail = true;
			BEPlayerCharacterInfo currentCharacter = members[index].GetComponent<PartyMember>().partyCharacter;
			GameObject unitDetail = (GameObject)Instantiate (Resources.Load ("prefab/UnitDetail"));
			unitDetail.name = "UnitDetail";
			UnitDetail detailScript = unitDetail.GetComponent<UnitDetail>();
			detailScript.isFromParty = true;
			detailScript.SetCharacter(currentCharacter, false);
			
			SceneController.GetInstance().PushPrefabWithName(unitDetail, Game.Language.LanguageJP.UnitDetail_Tile, false);
		}
		
		/// <summary>
		/// Only a press on a filled slot arms the long press; a release or a press on an empty slot
		/// disarms it.
		/// </summary>
		public void PressMember(GameObject member, bool _isPress) 
		{
			if (_isPress && member.GetComponent<PartyMember>().partyCharacter != null) 
			{
				pressingIndex = member.GetComponent<PartyMember>().memberIndex;
				isPressing = true;
				mousePosition = Input.mousePosition;
				beginTime = Time.time;
			} 
			else
			 {
				pressingIndex = -1;
				isPressing = false;
				mousePosition = Input.mousePosition;
			}
		}
		
		public void ClickMember(GameObject member) 
		{
			// Ignored while a long press is armed or the scroll view is dragging.
			if (isPressing || ScreenViewIsDragging ()) {
				return;
			}			
			this.StartCoroutine (ClickMethed(member));
		}
		
		IEnumerator ClickMethed(GameObject member)
		{
			if (isDetail == true || isSelected == true) {
				yield break;
			}
			(new Game.Scene.Common.CriAtomSourceCreator ()).CreateSE ("SE_010001");
			
			int index = member.GetComponent<PartyMember> ().memberIndex;
			
			GameObject partyCompile = GameObject.Find ("PartyCompile");
			
			partyCompile.GetComponent<PartyCompile> ().SetSelectedUnitIndex (index);
			
			GameObject unitSelectList = (GameObject)Instantiate (Resources.Load ("prefab/UnitListNew"));
			unitSelectList.name = "unitSelectList";
			UnitSelectList unitSelectListScript = unitSelectList.AddComponent<UnitSelectList> ();
			unitSelectListScript.partyCompile = partyCompile;
			unitSelectListScript.maxCost = BEPlayerInfo.GetMaxCost ();
			unitSelectListScript.SelectListWillDisapper = partyCompile.GetComponent<PartyCompile>().ViewWillDisappear;
			
			// The delete cell is hidden for the leader slot (index 0) and for empty slots.
			if (index == 0 || members [index].GetComponent<PartyMember> ().partyCharacter == null) {
				unitSelectListScript.showDeleteCell = false;
			} else {
				unitSelectListScript.showDeleteCell = true;
			}
			if (members [index].GetComponent<PartyMember> ().partyCharacter != null) {
				unitSelectListScript.currentCharacter = members [index].GetComponent<PartyMember> ().partyCharacter;
			}
			unitSelectListScript.currentPartyCharacters = partyCharacterList;
			unitSelectListScript.Initialize ();
			unitSelectListScript.StartInitializeList ();		
			
			Game.Scene.Common.SceneController.GetInstance ().PushPrefabWithName (unitSelectList, Game.Language.LanguageJP.UnitSelect_Tile, false);
		}
		
		/// <summary>
		/// unitId -1 removes the slot's character. For other ids, a unit already placed elsewhere
		/// is first swapped out of its slot, then this slot's occupant is removed and the chosen
		/// unit added. For lookups, id 0 is passed as -1.
		/// </summary>
		public IEnumerator SetSelectedUnit (int unitId, int selectedIndex)
		{
			isSelected = true;
			PartyMember memberScript = members[selectedIndex].GetComponent<PartyMember>();
			
			if(memberScript.partyCharacter != null)
			{
				if(memberScript.partyCharacter.id == unitId)
				{
					// This does not leave the method: it waits one frame and the replacement steps
					// below still run.
					yield return 0;					
				} 
				if(unitId == -1)
				{
					BEPlayerInfoManager.RemoveCharacterFromList (partyCharacterList, memberScript.partyCharacter.isNPC? memberScript.partyCharacter.id : -1);
					yield return StartCoroutine(members[selectedIndex].GetComponent<PartyMember>().RemovePartyCharacter());
				}
				else
				{
					if(BEPlayerInfoManager.CharaterPartyPostionInPartyList(partyCharacterList, unitId == 0 ? -1 : unitId) != -1)
					{
						yield return StartCoroutine(SwitchCharacterInPartyList(unitId, memberScript.partyCharacter));
					}
					BEPlayerInfoManager.RemoveCharacterFromList (partyCharacterList, memberScript.partyCharacter.isNPC? memberScript.partyCharacter.id : -1);
					yield return StartCoroutine (AddSelectedCharacterToPartyList (unitId, selectedIndex));
				}
			}
			else
			{
				if(BEPlayerInfoManager.CharaterPartyPostionInPartyList(partyCharacterList, unitId == 0 ? -1 : unitId) != -1)
				{
					yield return StartCoroutine(SwitchCharacterInPartyList(unitId, null));
				}
				yield return StartCoroutine (AddSelectedCharacterToPartyList (unitId, selectedIndex));
			}
			
			partyCompile.GetComponent<PartyCompile> ().partyChanged = true;
						
			// Example: costs 10 + 12 + 15 = 37 with a maximum of 35 gives the NGUI-coloured text
			// "[e60012]37[-][ffd800]/35[-]" and shows the over-cost icon.
			int totalCost = 0;
			foreach(BEPlayerCharacterInfo character in partyCharacterList)
			{
				totalCost += character.cost;				
			}
			
			int maxCost = BEPlayerInfo.GetMaxCost();
			if(totalCost > maxCost)
			{				
				partyCompile.GetComponent<PartyCompile>().costLabel.color = Color.white;
				partyCompile.GetComponent<PartyCompile>().costLabel.text = string.Format("[e60012]{0}[-][ffd800]/{1}[-]", totalCost, BEPlayerInfo.GetMaxCost());
				partyCompile.GetComponent<PartyCompile>().costOverIcon.gameObject.SetActive(true);
			}
			else
			{
				// Within the limit, the label is plain "total/max" in gold (1, 215/255, 0).
				partyCompile.GetComponent<PartyCompile>().costLabel.color = new Color(1,215/255.0f, 0, 1);
				partyCompile.GetComponent<PartyCompile>().costLabel.text = string.Format("{0}/{1}", totalCost, BEPlayerInfo.GetMaxCost());
				partyCompile.GetComponent<PartyCompile>().costOverIcon.gameObject.SetActive(false);
			}
			
			isSelected = false;
		}
		
		/// <summary>
		/// Builds the character from its id, places it at the slot and appends it, then refreshes
		/// every listed slot, because each slot's leader-skill state depends on the whole party.
		/// </summary>
		IEnumerator AddSelectedCharacterToPartyList(int characterId, int selectedIndex)
		{			
			BEPlayerCharacterInfo character = BEPlayerCharacterInfo.CharacterInfoFromID (characterId, characterId == 0 ? false : true);
			character.partyPosition = selectedIndex;
			partyCharacterList.Add (character);
			
			for(int i = 0; i < partyCharacterList.Count; i++)
			{
				BEPlayerCharacterInfo characterTemp = partyCharacterList[i];
				int pos = characterTemp.partyPosition;
				if (members[pos] != null)
				{
					yield return StartCoroutine(members[pos].GetComponent<PartyMember>()
					                            .SetPartyCharacter(partyCharacterList, members[pos], characterTemp, partyContainerIndex, true));
				}
			}			
			for(int i = 0; i < partyCharacterList.Count; i++)
			{
				BEPlayerCharacterInfo characterTemp = partyCharacterList[i];
				int pos = characterTemp.partyPosition;
				PartyMember tempMem = members[pos].GetComponent<PartyMember>();
				if(tempMem != null && tempMem.isShowLeaderEffect)
				{
					yield return StartCoroutine(tempMem.StartLeaderSkillEffect());
				}
			}
		}
		
		IEnumerator SetPartyCharacterByList(List<BEPlayerCharacterInfo> partyCharacterList, int characterId, int selectedIndex)
		{
			foreach(BEPlayerCharacterInfo character in partyCharacterList)
			{
				PartyMember partyMember = members[character.partyPosition].GetComponent<PartyMember>();
				partyMember.SetPartyCharacter(partyCharacterList, members[selectedIndex], character, partyContainerIndex, true);
			}
			for(int i = 0; i < partyCharacterList.Count; i++)
			{
				BEPlayerCharacterInfo characterTemp = partyCharacterList[i];
				int pos = characterTemp.partyPosition;
				PartyMember tempMem = members[pos].GetComponent<PartyMember>();
				if(tempMem != null && tempMem.isShowLeaderEffect)
				{
					yield return StartCoroutine(tempMem.StartLeaderSkillEffect());
				}
			}
			yield return 1;
		}
		
		/// <summary>
		/// Finds the chosen unit's current entry, remembers its slot and removes it. That old slot
		/// is then emptied if the edited slot was empty, or given the edited slot's occupant.
		/// Example: slot 2 holds A and B is picked from slot 4, so A is added at slot 4.
		/// </summary>
		IEnumerator SwitchCharacterInPartyList (int selectedId, BEPlayerCharacterInfo originalCharacter)
		{
			BEPlayerCharacterInfo character = BEPlayerInfoManager.PartyCharacterInPartyListForCharacterId(partyCharacterList, selectedId == 0 ? -1 : selectedId);
			int originalIndex = character.partyPosition;
			BEPlayerInfoManager.RemoveCharacterFromList (partyCharacterList, character.isNPC? character.id : -1);
			if(originalCharacter == null)
			{
				yield return StartCoroutine(members[originalIndex].GetComponent<PartyMember>().RemovePartyCharacter());
			}
			else
			{
				yield return StartCoroutine (AddSelectedCharacterToPartyList (originalCharacter.id, originalIndex));
			}
		}
		
		/// <summary>
		/// True while PartyCompile's scroll view is being dragged, so a drag that ends on a slot
		/// doesn't count as a click.
		/// </summary>
		bool ScreenViewIsDragging()
		{
			return (partyCompile.GetComponent<PartyCompile> ().scrollView.isDragging);
		}
		
	}
}
