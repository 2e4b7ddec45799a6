/*
 * Shows one party slot: it holds the character in the slot, fills the slot's stat labels, element
 * art and rarity stars, builds the character's Spine animation and decides whether the slot glows
 * with the leader-skill effect. The owning PartyMemberContainer calls SetPartyCharacter or
 * RemovePartyCharacter as coroutines. SetPartyCharacter runs SetMemberInfo and rebuilds the
 * animation only when the character id changed. SetMemberInfo sets isShowLeaderEffect, which the
 * container reads afterwards to call StartLeaderSkillEffect. Update reads the parent container's
 * floatAlpha every frame, so the object must sit directly under a PartyMemberContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween.Core;
using Holoville.HOTween;

using Game.BusinessEntities;
using Game.Api.Model.Awake;
using Game.GlobalData;

namespace Game.Scene.Unit
{
	public class PartyMember : MonoBehaviour 
	{		
		[HideInInspector]
		public BEPlayerCharacterInfo partyCharacter;
		[HideInInspector]
		public int memberIndex = 0;
		[HideInInspector]
		public List<GameObject> unUsedSpineAnimatons;
		public GameObject memberBg;
		public UISprite memberElement;
		public SpriteRenderer memberBottom;
		public UISprite memberAura;
		public GameObject emptyIcon;
		
		
		public UISprite memberInfo;
		public UILabel memberLV;
		public UILabel memberHP;
		public UILabel memberCOST;
		public UILabel memberSTR;
		public UILabel memberVIT;
		public UILabel memberINT;
		public UILabel memberMEN;
		
		public GameObject playleaderskill;
		
		public GameObject refresh;
		
		/// <summary>
		/// Overwritten from the parent container in every Update, so a value written anywhere else
		/// lasts at most one frame.
		/// </summary>
		float floatAlpha = 0.0f;
		
		[HideInInspector]
		public GameObject spineAnimation;
		List<GameObject> stars;
		
		/// <summary>
		/// Read once in Awake from the player info; SetPartyCharacter compares it with the party
		/// index it is given.
		/// </summary>
		private int currentPartyIndex;
		/// <summary>
		/// Set in SetMemberInfo to the list entry at party position 0; it is not cleared when no
		/// entry has that position, so the value from an earlier call remains.
		/// </summary>
		private BEPlayerCharacterInfo leaderCharacter;
		/// <summary>
		/// Set true by SetMemberInfo when the leader skill applies to this slot's character; the
		/// container checks it after filling all slots to start the glow.
		/// </summary>
		[HideInInspector]
		public bool isShowLeaderEffect;
		
		void Awake()
		{
			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(false);
			currentPartyIndex = playerInfo.partyIndex;					
		}

		void Start () 
		{			
			unUsedSpineAnimatons = new List<GameObject> ();										
	 	}
		
		/// <summary>
		/// Pulses the refresh sprite and the aura in step with the shared container phase; the
		/// container adds 0.01 per frame, so one pulse of abs(sin) lasts about 314 frames.
		/// </summary>
		void Update()
		{
			floatAlpha = transform.parent.GetComponent<PartyMemberContainer> ().floatAlpha;
			refresh.GetComponent<UISprite> ().alpha = Mathf.Abs (Mathf.Sin (floatAlpha));
	
			// Height runs from 38 to 76: at phase 0, (0.5 + 0) * 76 = 38; at phase pi/2, (0.5 +
			// 0.5) * 76 = 76. The int cast truncates.
			int height = (int)((0.5f + Mathf.Abs (Mathf.Sin (floatAlpha)) / 2) * 76);
			memberAura.SetDimensions (134,height);
		}
				
		/// <summary>
		/// Adds a temporary SpineProcessing component, waits for it to build the animation, takes
		/// the result and removes the component. When nothing is built, spineAnimation stays null
		/// and is not reparented.
		/// </summary>
		IEnumerator CreateWormSpineWorm(bool isCurrentParty)
		{			
			SpineProcessing spineProcessing = gameObject.AddComponent<SpineProcessing> ();
			yield return StartCoroutine (spineProcessing.CreateSpineWithWeaponAndSkeletonData (partyCharacter));
			spineAnimation = spineProcessing.spineAnimation;
			Destroy (spineProcessing);
			if (spineAnimation != null)
			{
				spineAnimation.transform.parent = gameObject.transform;
				spineAnimation.transform.localScale = Vector3.one;
				spineAnimation.transform.localPosition = Vector3.zero;
				// Layer 11 matches the layer the container gives each slot object.
				spineAnimation.layer = 11;
			}
			floatAlpha = UnityEngine.Random.Range(0.0f, 1.0f);
			yield return 1;
		}
		
		/// <summary>
		/// The animation is kept only when both the old and the new character are non-null with the
		/// same id. Example: the slot shows id 12; a call with 12 refreshes the labels only, a call
		/// with 15 destroys the old animation and builds a new one, and a call with null destroys
		/// it.
		/// </summary>
		public IEnumerator SetPartyCharacter (List<BEPlayerCharacterInfo> partyCharacterList, GameObject go, BEPlayerCharacterInfo character, int selectedPartyIndex, bool isSwitch)
		{
			bool isSameAnimation = false;
			bool isCurrentParty;
			if (currentPartyIndex == selectedPartyIndex)
			{
				isCurrentParty = true;
			}
			else
			{
				isCurrentParty = false;
			}
			
			if(character != null)
			{
				if(partyCharacter  != null && partyCharacter.id == character.id)
				{
					isSameAnimation = true;
				}
				else
				{
					isSameAnimation = false;
				}
			}
			else
			{
				isSameAnimation = false;
			}
			
			partyCharacter = character;			
			if (partyCharacter != null && !partyCharacter.isNPC) 
			{
				// Must come before SetMemberInfo, whose WEAPONCATEGORY check compares this
				// weaponCategoryId; non-NPC characters take it from the signed-in hero.
				partyCharacter.weaponCategoryId = GlobalData.PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id;
			}
			
			SetMemberInfo (partyCharacterList, character, selectedPartyIndex);
			if (!isSameAnimation)
			{
				if(character != null)
				{					
					if(spineAnimation != null)
					{
						Destroy (spineAnimation);
					}
					
					yield return StartCoroutine (CreateWormSpineWorm (isCurrentParty));
				} 
				else if(spineAnimation != null)
				{
					Destroy (spineAnimation);
				}
			}
			yield return 1;
		}
		
		/// <summary>
		/// Clears the slot back to its empty look. A null list is fine here because SetMemberInfo
		/// reads the list only for a non-null character.
		/// </summary>
		public IEnumerator RemovePartyCharacter()
		{
			partyCharacter = null;
			SetMemberInfo (null, null, -1);			
			if(spineAnimation != null)
			{
				Destroy (spineAnimation);
			}	
			playleaderskill.SetActive(false);
			StopLeaderSkillEffect();		
			yield return 1;
		}
		
		/// <summary>
		/// Old stars are destroyed first so repeated calls don't stack them. For a non-null
		/// character, partyCharacterList must be non-null, since the leader search walks it. A null
		/// character gets the empty-slot art with element 4.
		/// </summary>
		void SetMemberInfo(List<BEPlayerCharacterInfo> partyCharacterList, BEPlayerCharacterInfo character, int selectedPartyIndex)
		{
			if(stars == null)
			{
				stars = new List<GameObject> ();			
			}	
			else
			{
				for(int i = 0; i < stars.Count; i++)
				{
					GameObject sta = stars[i];
					Destroy(sta);
				}
				stars.Clear ();
			}
			
			if (character != null) 
			{
				emptyIcon.SetActive(false);
				memberBottom.sprite = Resources.Load<Sprite>("images/ui_image/BgParts/05_Unit_DeckEdit_foundation_" + character.elemental.ID);
				memberAura.spriteName = string.Format("05_Unit_DeckEdit_aura_{0}", character.elemental.ID);
				memberElement.gameObject.SetActive (true);
				memberElement.spriteName = string.Format("icon_element_{0}", character.elemental.ID);
				memberInfo.gameObject.SetActive (true);
				memberLV.text = character.currentLv.ToString ();
				memberHP.text = character.GetHp ().ToString ();
				memberCOST.text = character.cost.ToString ();
				memberSTR.text = character.GetSTR ().ToString ();
				memberVIT.text = character.GetVIT ().ToString ();
				memberINT.text = character.GetINT ().ToString ();
				memberMEN.text = character.GetMEN ().ToString ();
							
				UIAtlas uiAtlas = Resources.Load("images/UIImage32", typeof(UIAtlas)) as UIAtlas;
				// One star object is built for each step of the master maximum rarity, whatever
				// the character's own rarity.
				int rarityNum = GlobalData.MasterData.mCharacterAwakeCommon.max_rarity_num;
				
				Transform tr = memberInfo.transform;
				for (int j = 0; j < rarityNum; j++)
				{		
					GameObject star = new GameObject ();
					UISprite us = star.AddComponent<UISprite>();
					us.name = "Rarity";
					us.atlas = uiAtlas;
					// Example with a maximum of 5, base_rarity_num 3 and rarity 4: stars 0 to 2
					// are active, star 3 is awake and star 4 is empty. With base_rarity_num 0 and
					// rarity 4, stars 0 to 3 are active and star 4 is empty.
					if (j < character.base_rarity_num || (j < character.rarity && character.base_rarity_num == 0))
					{
						us.spriteName = "deckParaBox_starActive";
					}
					else if (j < character.rarity)
					{
						us.spriteName = "deckParaBox_starAwake";
					}
					else
					{
						us.spriteName = "deckParaBox_starEmpty";
					}
					star.transform.parent = tr;
					// Stars step 14.5 units right from x = 11, so star 4 sits at x = 69, all at y
					// = 41.
					star.transform.localPosition = new Vector3(11 + 14.5f * j, 41,0);
					us.depth = 5;
					us.MakePixelPerfect();
					stars.Add(star);
				}
				// The first entry with party position 0 is the leader.
				for(int i = 0; i < partyCharacterList.Count;i++)
				{					
					if(partyCharacterList[i].partyPosition == 0)
					{
						leaderCharacter = partyCharacterList[i];
						break;
					}
				}	
				
				GameObject partyCompile = GameObject.Find("PartyCompile");
				// When the target master data or a leader is missing, the else branch shows "---"
				// in the shared leader-skill panel and stops this slot's glow.
				if (GlobalData.MasterData.MLeaderSkillTargetHb != null && leaderCharacter != null)
				{
					// The shared panel on PartyCompile is written only by the leader's own slot,
					// and only on the page whose index equals
					// PartyCompile.currentPartyIndexPublic.
					if(PartyCompile.currentPartyIndexPublic == selectedPartyIndex && leaderCharacter.id == character.id)
					{
						MLeaderSkill leaderSkill = GlobalData.MasterData.GetMLeaderSkill(character.m_leader_skill_id);
						if(leaderSkill == null)
						{
							partyCompile.transform.FindChild("leaderskill").FindChild("description").gameObject.SetActive(false);
							partyCompile.transform.FindChild("leaderskill").FindChild("name").gameObject.SetActive(false);
							UILabel lb = partyCompile.transform.FindChild("leaderskill").FindChild("null").GetComponent<UILabel>();
							lb.gameObject.SetActive(true);
							lb.text = "---";													
							StopLeaderSkillEffect();
						}
						else
						{
							UILabel nm = partyCompile.transform.FindChild("leaderskill").FindChild("name").GetComponent<UILabel>();
							nm.gameObject.SetActive(true);
							nm.text = leaderSkill.name;
							UILabel dc = partyCompile.transform.FindChild("leaderskill").FindChild("description").GetComponent<UILabel>();
							dc.gameObject.SetActive(true);
							dc.text = leaderSkill.description;
							partyCompile.transform.FindChild("leaderskill").FindChild("null").gameObject.SetActive(false);
						}
					}

					if(leaderCharacter != null)
					{
						// Each target of the leader's skill is tested against this slot's
						// character. A match sets j past the end, so the loop stops with the glow
						// on. A mismatch turns the glow off and moves on. So the glow ends on only
						// if some target matches; a target of unknown type changes nothing.
						List<MLeaderSkillTarget> leaderskillList = GlobalData.MasterData.GetMLeaderSkillTarget(leaderCharacter.m_leader_skill_id);

						if(leaderskillList != null)
						{
							for (int j = 0; j < leaderskillList.Count; j++) 
							{
								MLeaderSkillTarget leaderSkillTarget = leaderskillList[j];
								
								int targetType = leaderSkillTarget.targetType;
								switch (targetType) 
								{
									case (int)MLeaderSkillTarget.TARGET_TYPE_FLAG.ELEMENT:
										if (character.elemental.ID == leaderSkillTarget.targetValue) 
										{
											// Passing the loop variable as out lets
											// MatchTargetTypeValue end the for loop.
											MatchTargetTypeValue(out j, leaderskillList.Count);
										}
										else
										{
											NotMatchTargetTypeValue();
										}
										break;
									
									case (int)MLeaderSkillTarget.TARGET_TYPE_FLAG.WEAPONLEVEL:
										if (character.weapon != null && character.weapon.lv >= leaderSkillTarget.targetValue)
										{
											MatchTargetTypeValue(out j, leaderskillList.Count);
										}
										else
										{
											NotMatchTargetTypeValue();
										}
										break;

									case (int)MLeaderSkillTarget.TARGET_TYPE_FLAG.WEAPONRARITY:
										if (character.weapon != null && character.weapon.quality.ID >= leaderSkillTarget.targetValue)
										{
											MatchTargetTypeValue(out j, leaderskillList.Count);
										}
										else
										{
											NotMatchTargetTypeValue();
										}
										break;
									case (int)MLeaderSkillTarget.TARGET_TYPE_FLAG.WEAPONCATEGORY:
										if(character.weaponCategoryId == leaderSkillTarget.targetValue)
										{
											MatchTargetTypeValue(out j, leaderskillList.Count);
										}
										else
										{
											NotMatchTargetTypeValue();
										}
										break;
										
									case (int)MLeaderSkillTarget.TARGET_TYPE_FLAG.RACE:										
										// Race is the first decimal digit of npcCharacterId; for
										// example 3105 gives "3", so race 3.
										int race = int.Parse(character.npcCharacterId.ToString().Substring(0,1));
										if(race == leaderSkillTarget.targetValue)
										{
											MatchTargetTypeValue(out j, leaderskillList.Count);
										}
										else
										{
											NotMatchTargetTypeValue();
										}
										break;

									case (int)MLeaderSkillTarget.TARGET_TYPE_FLAG.GENDER:
										if(character.sex == leaderSkillTarget.targetValue)
										{
											MatchTargetTypeValue(out j, leaderskillList.Count);
										}
										else
										{
											NotMatchTargetTypeValue();
										}
										break;
									
									default:
										break;
								}
							}
						}
						else
						{
							// With no target list but a non-zero skill id, every filled slot gets
							// the glow.
							if(leaderCharacter.m_leader_skill_id != 0)
							{
								playleaderskill.SetActive(true);
								isShowLeaderEffect = true;	
							}		
							else
							{
								NotMatchTargetTypeValue();
							}
						}
					}					
				}
				else
				{
					partyCompile.transform.FindChild("leaderskill").FindChild("description").gameObject.SetActive(false);
					partyCompile.transform.FindChild("leaderskill").FindChild("name").gameObject.SetActive(false);
					UILabel lb = partyCompile.transform.FindChild("leaderskill").FindChild("null").GetComponent<UILabel>();
					lb.gameObject.SetActive(true);
					lb.text = "---";
					StopLeaderSkillEffect();								
				}					
			} 
			else 
			{
				emptyIcon.SetActive(true);
				memberBottom.sprite = Resources.Load<Sprite>("images/ui_image/BgParts/05_Unit_DeckEdit_foundation_4");				
				memberAura.spriteName = "05_Unit_DeckEdit_aura_4";
				memberElement.gameObject.SetActive (false);
				memberInfo.gameObject.SetActive (false);
				
			}						
		}
						
		/// <summary>
		/// Sets i to targetCount, so after the loop's j++ the condition fails and checking stops.
		/// </summary>
		void MatchTargetTypeValue (out int i,int targetCount)
		{
			playleaderskill.SetActive(true);			
			isShowLeaderEffect = true;
			i = targetCount;
		}
		
		void NotMatchTargetTypeValue ()
		{
			playleaderskill.SetActive(false);
			StopLeaderSkillEffect();
		}
		
		/// <summary>
		/// Kills running tweens first so a restart doesn't stack a second loop on the same sprites.
		/// </summary>
		public IEnumerator StartLeaderSkillEffect()
		{
			StopLeaderSkillEffect();
			ShowLeaderSkillEffect();
			yield return 1;
		}
		
		
		/// <summary>
		/// Fades layer 01 to alpha 0.8 over 2 s and grows it to scale 65 over 3.5 s, both after 0.5
		/// s; layer 02 does the same after 2 s. When 01's fade-in ends, temp fades both out, and
		/// the end of 01's fade-out calls this method again. The loop runs until
		/// StopLeaderSkillEffect kills the tweens.
		/// </summary>
		void ShowLeaderSkillEffect()
		{
			Transform leaderSkill01 = playleaderskill.transform.FindChild("leaderSkill01");
			HOTween.To(leaderSkill01.GetComponent<SpriteRenderer>(), 2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0.8f)).Delay(0.5f)
				.OnComplete(temp));
			HOTween.To(leaderSkill01, 3.5f, new TweenParms().Prop("localScale", new Vector3(65, 65, 1)).Delay(0.5f)
				.OnComplete(temp2));
			
			Transform leaderSkill02 = playleaderskill.transform.FindChild("leaderSkill02");		
			HOTween.To(leaderSkill02.GetComponent<SpriteRenderer>(), 2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0.8f)).Delay(2f));
			HOTween.To(leaderSkill02, 3.5f, new TweenParms().Prop("localScale", new Vector3(65, 65, 1)).Delay(2f));
		}
		
		/// <summary>
		/// Layer 01 fades out over 1.5 s and then restarts the cycle. Layer 02 waits 1.5 s, which
		/// here is about when its own fade-in ends, then fades out and calls temp3.
		/// </summary>
		void temp()
		{
			Transform leaderSkill01 = playleaderskill.transform.FindChild("leaderSkill01");
			HOTween.To(leaderSkill01.GetComponent<SpriteRenderer>(), 1.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 0.0f))
				.OnComplete(ShowLeaderSkillEffect));
			
			Transform leaderSkill02 = playleaderskill.transform.FindChild("leaderSkill02");
			HOTween.To(leaderSkill02.GetComponent<SpriteRenderer>(), 1.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 0.0f)).Delay(1.5f)
				.OnComplete(temp3));
		}
		
		/// <summary>
		/// Puts layer 01 back to scale 40 when its grow tween ends, ready for the next cycle.
		/// </summary>
		void temp2()
		{
			Transform leaderSkill01 = playleaderskill.transform.FindChild("leaderSkill01");
			leaderSkill01.localScale = new Vector3(40,40,1);
		}
		
		/// <summary>
		/// Puts layer 02 back to scale 40 after its fade-out.
		/// </summary>
		void temp3()
		{
			Transform leaderSkill02 = playleaderskill.transform.FindChild("leaderSkill02");			
			leaderSkill02.localScale = new Vector3(40,40,1);
		}
		
		
		/// <summary>
		/// Kills tweens on both transforms and both sprite renderers; colour and scale stay where
		/// the tweens stopped.
		/// </summary>
		void StopLeaderSkillEffect()
		{	
			Transform leaderSkill01 = playleaderskill.transform.FindChild("leaderSkill01");
			Transform leaderSkill02 = playleaderskill.transform.FindChild("leaderSkill02");			
			HOTween.Kill(leaderSkill01);
			HOTween.Kill(leaderSkill01.GetComponent<SpriteRenderer>());			
			HOTween.Kill(leaderSkill02);
			HOTween.Kill(leaderSkill02.GetComponent<SpriteRenderer>());
		}
		
	}
}
