using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Quest;

namespace Game.Scene.Unit
{
	/// <summary>
	/// The party editor: one page per party (a PartyMemberContainer with five slots) side by side
	/// in a scroll view, the cost of the shown party, and the slot a picked unit goes to. The
	/// parties are saved to the server when the screen is left after a change; opened from a quest
	/// it then refreshes that quest's party view.
	/// </summary>
	public class PartyCompile : MonoBehaviour
	{
		/// <summary>
		/// Parties computed by another screen (a limit break) to show the next time the editor opens.
		/// </summary>
		public static List<List<BEPlayerCharacterInfo>> TempList;

		/// <summary>
		/// Index of the party on screen.
		/// </summary>
		public static int currentPartyIndexPublic = 0;

		private const float DISTANCE = 640f;

		public UILabel costLabel;
		public UISprite costOverIcon;
		public GameObject grid;
		public UIScrollView scrollView;

		[HideInInspector]
		public QuestPartyItemSelectScript questScript;

		/// <summary>
		/// The shown party's index, negated (the sign of the page offset); -1 is the second party.
		/// </summary>
		[HideInInspector]
		public int partyIndex;

		[HideInInspector]
		public bool partyChanged = false;

		private List<List<BEPlayerCharacterInfo>> partyList;
		private List<PartyMemberContainer> containers = new List<PartyMemberContainer>();
		private int selectedUnitIndex;
		private int pickedUnitId;
		private bool unitPicked;
		private CommonReturnType returnType;

		void Start()
		{
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			BEPlayerInfo player = BEPlayerInfoManager.GetPlayerInfo(true);
			if (TempList != null)
			{
				partyList = TempList;
				TempList = null;
			}
			else
			{
				partyList = BEPlayerInfoManager.GetAllPartyInfoForPlayer(player, false);
			}
			if (questScript == null)
			{
				partyIndex = -player.partyIndex;
			}
			scrollView.transform.parent = grid.transform;
			StartCoroutine(CreatePartyPages());
		}

		private IEnumerator CreatePartyPages()
		{
			for (int i = 0; i < partyList.Count; i++)
			{
				GameObject page = new GameObject(string.Format("party{0}", i));
				page.transform.parent = scrollView.transform;
				page.transform.localPosition = new Vector3(i * DISTANCE, 0, 0);
				page.transform.localScale = Vector3.one;

				GameObject containerObject = (GameObject)Instantiate(Resources.Load("prefab/PartyMemberContainer"));
				containerObject.name = "PartyMemberContainer";
				containerObject.transform.parent = page.transform;
				containerObject.transform.localPosition = Vector3.zero;
				containerObject.transform.localScale = Vector3.one;
				PartyMemberContainer container = containerObject.GetComponent<PartyMemberContainer>();
				containers.Add(container);
				yield return StartCoroutine(container.SetPlayerPartyCharacters(i, partyList[i]));
			}
			ShowParty(-partyIndex);
		}

		void Update()
		{
			if (containers.Count == 0 || scrollView.isDragging)
			{
				return;
			}
			// The page nearest to the scroll offset is the party on screen.
			int index = Mathf.Clamp(Mathf.RoundToInt(-scrollView.transform.localPosition.x / DISTANCE), 0, containers.Count - 1);
			if (index != currentPartyIndexPublic)
			{
				ShowParty(index);
			}
		}

		private void ShowParty(int index)
		{
			index = Mathf.Clamp(index, 0, Mathf.Max(containers.Count - 1, 0));
			partyIndex = -index;
			currentPartyIndexPublic = index;
			Vector3 position = scrollView.transform.localPosition;
			scrollView.transform.localPosition = new Vector3(-index * DISTANCE, position.y, position.z);
			UpdateCost();
		}

		private void UpdateCost()
		{
			if (partyList == null || currentPartyIndexPublic >= partyList.Count)
			{
				return;
			}
			int totalCost = 0;
			foreach (BEPlayerCharacterInfo character in partyList[currentPartyIndexPublic])
			{
				totalCost += character.cost;
			}
			int maxCost = BEPlayerInfo.GetMaxCost();
			if (totalCost > maxCost)
			{
				costLabel.color = Color.white;
				costLabel.text = string.Format("[e60012]{0}[-][ffd800]/{1}[-]", totalCost, maxCost);
				costOverIcon.gameObject.SetActive(true);
			}
			else
			{
				costLabel.color = new Color(1, 215 / 255.0f, 0, 1);
				costLabel.text = string.Format("{0}/{1}", totalCost, maxCost);
				costOverIcon.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The slot of the shown party that the unit picked next goes to.
		/// </summary>
		public void SetSelectedUnitIndex(int index)
		{
			selectedUnitIndex = index;
			// The unit list opened now handles leaving and hands other exits on to ViewWillDisappear.
			SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;
		}

		/// <summary>
		/// Puts the picked unit in the selected slot of the shown party; -1 empties the slot.
		/// </summary>
		public void SetSelectedUnit(int unitId)
		{
			// The unit list is on screen and this page is hidden by now, so the unit goes in when the
			// page shows again.
			pickedUnitId = unitId;
			unitPicked = true;
			if (gameObject.activeInHierarchy)
			{
				OnEnable();
			}
		}

		void OnEnable()
		{
			if (unitPicked && currentPartyIndexPublic < containers.Count)
			{
				unitPicked = false;
				containers[currentPartyIndexPublic].StartCoroutine(containers[currentPartyIndexPublic].SetSelectedUnit(pickedUnitId, selectedUnitIndex));
			}
		}

		/// <summary>
		/// Called as a view slides in: while the editor is the view on screen, leaving it goes
		/// through ViewWillDisappear.
		/// </summary>
		public void ViewMoveInStart(GameObject go)
		{
			if (go != gameObject)
			{
				return;
			}
			SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;
			SceneController.GetInstance().viewWillDisappearCallback += ViewWillDisappear;
			UpdateCost();
		}

		void OnDestroy()
		{
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
			SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;
		}

		/// <summary>
		/// The editor is being left (by the header or the footer): a changed party is saved first,
		/// then the navigation asked for goes on.
		/// </summary>
		public void ViewWillDisappear(CommonReturnType type)
		{
			returnType = type;
			if (partyChanged)
			{
				BELPartyComposeLogic partyComposeLogic = gameObject.AddComponent<BELPartyComposeLogic>();
				partyComposeLogic.functionDel = PartyComposeCallback;
				partyComposeLogic.newList = partyList;
				partyComposeLogic.currentPartyIndex = currentPartyIndexPublic;
				partyComposeLogic.launch = true;
			}
			else
			{
				ViewDidDisappear();
			}
		}

		private void PartyComposeCallback(bool succeed, object obj)
		{
			BELPartyComposeLogic partyComposeLogic = gameObject.GetComponent<BELPartyComposeLogic>();
			if (partyComposeLogic != null)
			{
				Destroy(partyComposeLogic);
			}
			if (succeed)
			{
				partyChanged = false;
				ViewDidDisappear();
			}
		}

		private void ViewDidDisappear()
		{
			SceneController.GetInstance().viewWillDisappearCallback -= ViewWillDisappear;
			if (questScript != null)
			{
				questScript.RefreshUnitParty();
			}
			GameObject footer = GameObject.Find("footer");
			switch (returnType)
			{
			case CommonReturnType.HeaderReturn:
				GameObject.Find("header").GetComponent<Header>().OnReturnButtonClicked();
				break;
			case CommonReturnType.FooterQuest:
				footer.GetComponent<Footer>().OnQuestClicked();
				break;
			case CommonReturnType.FooterInventry:
				footer.GetComponent<Footer>().OnInventryClicked();
				break;
			case CommonReturnType.FooterShop:
				footer.GetComponent<Footer>().OnShopClicked();
				break;
			case CommonReturnType.FooterUnit:
				footer.GetComponent<Footer>().OnUnitClicked();
				break;
			case CommonReturnType.FooterFriend:
				footer.GetComponent<Footer>().OnFriendClicked();
				break;
			case CommonReturnType.FooterGacha:
				footer.GetComponent<Footer>().OnGachaClicked();
				break;
			case CommonReturnType.FooterMypage:
				footer.GetComponent<Footer>().OnMypageClicked();
				break;
			default:
				break;
			}
		}
	}
}
