/*
 * Builds one row of the guest-selection list from a friend record and reacts to taps on it.
 * SetFriendInfo stores the record, places a character icon under Face, and fills the name, point,
 * rank and weapon labels. The stored friendInfo is then read by onFaceClick, which pushes a
 * unit-detail view of the main character, and by ClickedBonusInfo, which opens a weapon-bonus
 * popup. Both tap handlers dereference friendInfo, so SetFriendInfo (or some other assignment of
 * friendInfo) has to come before the first tap.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Unit;

namespace Game.Scene.Quest
{
#region mini class

		public class QuestGuestSelectItem : MonoBehaviour
		{
				/// <summary>
				/// Record shown by this row. SetFriendInfo sets it, and it is read by both tap
				/// handlers and by QuestGuestSelectScript when the whole row is clicked.
				/// </summary>
				public BEFriendInfo         friendInfo;

				public GameObject           namelabel1;

				public GameObject           namelabel2;

				public GameObject           namelabel3;

				public GameObject           namelabel4;

				/// <summary>
				/// Tinted according to the weapon quality ID. When there is no weapon it shows
				/// "---" in white.
				/// </summary>
				public UILabel              qualityLabel;

				public UILabel              forgeLv;

				public UILabel              friendName;

				public UILabel              friendPoint;

				public UILabel              friendLv;

				public UILabel              weaponName;

				public GameObject           bonusButton;

				/// <summary>
				/// Parent of the spawned character icon, and the tap target that opens the detail
				/// view.
				/// </summary>
				public GameObject           Face;

				/// <summary>
				/// Its GameObject is active only when the record's isFriend is true.
				/// </summary>
				public UILabel              friendIcon;

				/// <summary>
				/// Checked at tap time, so clearing it disables the detail view while the listener
				/// stays attached.
				/// </summary>
				public bool                 allowFaceClicked = true;

				public void Start ()
				{
						// Assigning onClick (rather than using +=) replaces any handler already
						// set on Face's listener.
						UIEventListener.Get (this.Face).onClick = new UIEventListener.VoidDelegate (this.onFaceClick);
				}

				private void onFaceClick (GameObject button)
				{
						if (!allowFaceClicked) {
								return;
						}						

						new CriAtomSourceCreator ().CreateSE ("SE_010001");
						// A new UnitDetail is instantiated for every accepted tap. Its flags are
						// set before SetCharacter runs and before the view is pushed under the
						// UnitDetail_Tile title.
						GameObject prefab = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/UnitDetail"));
						prefab.name = "UnitDetail";
						UnitDetail script = prefab.GetComponent <UnitDetail>();
						script.displayFav = false;
						script.isFriend = true;
						script.scrollEnabe = false;
						script.SetCharacter (friendInfo.mainCharacter);
						SceneController.GetInstance ().PushPrefabWithName(prefab,LanguageJP.UnitDetail_Tile);
				}

				/// <summary>
				/// Fills the row from info. Each call adds a new ListItem child under Face, and
				/// this method does not remove earlier ones.
				/// </summary>
				public void SetFriendInfo (BEFriendInfo info)
				{
						this.friendInfo = info;
						GameObject itemPrefab = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/ListItem"));
						itemPrefab.name = "character";
						// The icon is parented first, so the unit scale and zero position that
						// follow are relative to Face.
						itemPrefab.transform.parent = this.Face.transform;
						itemPrefab.transform.localScale = Vector3.one;
						itemPrefab.transform.localPosition = Vector3.zero;
						ListItem item = itemPrefab.GetComponent<ListItem> ();
						item.displayFavor = false;
						item.SetItemData (info.mainCharacter, ItemType.Character, SortType.Level);
						item.isSelected = false;
						item.allowClick = false;
						item.HidePartyIcon ();

						this.friendName.text = info.name;
						this.friendPoint.text = info.friendPoint.ToString ();
						// Rank label. For example, level 45 gives "RANK 45".
						this.friendLv.text = string.Format ("RANK {0}", info.level);

						// With a weapon, the name, level and quality come from it. Without one,
						// placeholders are filled instead.
						if (info.mainCharacter.weapon != null) {
								weaponName.text = info.mainCharacter.weapon.name;
								forgeLv.text = info.mainCharacter.weapon.lv.ToString ();
								int qualityType = info.mainCharacter.weapon.quality.ID;
								// Quality IDs 1 to 4 each get a fixed tint. Any other ID has no
								// case and leaves qualityLabel with its previous color.
								switch (qualityType) {
								case 1:
										{
												qualityLabel.color = new Color (0.69803923f, 0.69803923f, 0.69803923f);
												break;
										}
									
								case 2:
										{
												qualityLabel.color = new Color (0.7490196f, 0.7176471f, 0.0f);
												break;
										}
									
								case 3:
										{
												qualityLabel.color = new Color (0f, 0.6862745f, 0.6901961f);
												break;
										}
									
								case 4:
										{
												qualityLabel.color = new Color (0.972549f, 0f, 0.42745098f);
												break;
										}
						
								}

								qualityLabel.text = info.mainCharacter.weapon.quality.name;
								if (friendInfo.mainCharacter.weapon.bonus != null 
										&& friendInfo.mainCharacter.weapon.bonus.Count == 0) {
								}
						} else {
								// No weapon: the text comes from the language table, the name is
								// dimmed, and "---" fills the level and quality fields.
								weaponName.text = LanguageJP.QuestNoWeapon;
								weaponName.color = new Color (0.259f, 0.259f, 0.259f);
								forgeLv.text = "---";
								qualityLabel.text = "---";
								qualityLabel.color = Color.white;
						}

						// friendIcon visibility follows isFriend exactly.
						if (info.isFriend == true) {
								this.friendIcon.gameObject.SetActive (true);
						} else {
								this.friendIcon.gameObject.SetActive (false);
						}
				}

				/// <summary>
				/// Opens a weapon-bonus popup for friendInfo. Without a weapon it passes null bonus
				/// and effect lists, so the popup is still created and pushed.
				/// </summary>
				public void ClickedBonusInfo ()
				{
						GameObject prefab = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/WeaponBonusPopup"));
						prefab.name = "WeaponBonusPopup";
						prefab.transform.localPosition = UnityEngine.Vector3.zero;
						prefab.transform.localScale = UnityEngine.Vector3.one;
						if (friendInfo.mainCharacter.weapon != null) {
								prefab.GetComponent<WeaponBonusPopup> ().SetCharaterWeaponBonus (friendInfo.mainCharacter.weapon.bonus, friendInfo.mainCharacter.weapon.attachedEffect, EquipmentType.EquipmentWeapon);
						} else {
								prefab.GetComponent<WeaponBonusPopup> ().SetCharaterWeaponBonus (null, null, EquipmentType.EquipmentWeapon);
						}
						SceneController.GetInstance ().PushInWindowPopup (prefab, Vector3.zero, Vector3.one);
				}
		}
		#endregion
}
