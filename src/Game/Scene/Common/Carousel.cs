/*
 * Drives the header marquee from static state. setCarouselTextByName maps a view object's name to
 * a category. setCarouselText finds the Header lazily, then starts a looping HOTween sequence that
 * bounces the text in from the right, holds it, and scrolls it off to the left. At the end of each
 * loop, onMoveOutComplete loads the next text. For Mypage the text comes from the sign-in header
 * messages; otherwise, or when that gives no text, it comes from the master marquee table filtered
 * by category.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.GlobalData;
using Holoville.HOTween;
using Game.MasterEntities;

namespace Game.Scene.Common
{
	public class Carousel
	{
		static Dictionary<string, int> qb;
		public static Header headerInstance;
		private static Carouselcategory viewCategory;
		/// <summary>
		/// Holds a list index for Mypage messages but a master record ID for the table fallback.
		/// </summary>
		private static int viewId = 0;
		private static Sequence mySequence;

		public static void setCarouselTextByName(string name)
		{
			switch (name)
			{
				case "friendView":
					setCarouselText(Carouselcategory.Friend);
					break;
				case "gachaView":
					setCarouselText(Carouselcategory.Scourt);
					break;
				case "inventryView":
					setCarouselText(Carouselcategory.Inventory);
					break;
				case "mypageView":
					setCarouselText(Carouselcategory.Mypage);
					break;
				case "QuestCollectonView(Clone)":
				case "questPage":
				case "guestSelect":
					setCarouselText(Carouselcategory.Quset);
					break;
				case "shopView":
					setCarouselText(Carouselcategory.Shop);
					break;
				case "unitView":
					setCarouselText(Carouselcategory.Party);
					break;
				case "menuTop":
					setCarouselText(Carouselcategory.Setting);
					break;
				case "equipmentTop":
					setCarouselText(Carouselcategory.Equiptment);
					break;
			}
		}

		/// <summary>
		/// Does nothing without a header. ByDefault hides the marquee, and requesting the category
		/// already shown leaves the running sequence alone.
		/// </summary>
		public static void setCarouselText(Carouselcategory category)
		{
			initHeader();
			if (headerInstance == null)
			{
				return;
			}
			if (category == Carouselcategory.ByDefault)
			{
				initLable(false);
				return;
				
			}
			if (category == viewCategory)
			{
				return;
			}
			if (mySequence != null)
			{
				mySequence.Kill();
			}
			// Each loop is a 2.5 s bounce in, a 10 s linear scroll starting at 8.5 s, and then the
			// text-update callback at 18.5 s.
			mySequence = new Sequence(new SequenceParms().Loops(10000, LoopType.Restart));
			viewCategory = category;
			viewId = 0;
			initLable(true);
			updatCarouselText();
			float time1 = 2.5f;

			// Overrides the world position that initLable set.
			headerInstance.txtCarousel.transform.localPosition = new Vector3(900f,0,0);
			mySequence.Append(HOTween.To(headerInstance.txtCarousel.transform,time1,new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Ease(EaseType.EaseInBounce)));
			mySequence.Insert(time1 +6f, HOTween.To(headerInstance.txtCarousel.transform, 10, new TweenParms().Prop("localPosition", new Vector3(-640, 0, 0)).Ease(EaseType.Linear)));
			mySequence.AppendCallback(onMoveOutComplete);
			mySequence.Play();
		}

		public static void onMoveOutComplete()
		{
			// A destroyed Header compares equal to null in Unity, so the loop stops once the
			// header is gone.
			if (headerInstance == null)
			{
				mySequence.Kill();
				return;
			}
			updatCarouselText();
		}

		public static void onMoveInComplete()
		{

			initHeader();
			if (headerInstance == null)
			{
				mySequence.Kill();
				return;
			}
		}
		private static void initHeader()
		{
			if (headerInstance == null)
			{
				// Leaves headerInstance null if no object named "header" exists.
				GameObject headerObject = GameObject.Find("header");
				if (headerObject != null)
				{
					headerInstance = headerObject.GetComponent<Header>();
				}
			}
		}

		private static void initLable(bool isActive)
		{
			// Needs headerInstance to be non-null.
			headerInstance.txtCarousel.transform.position = new Vector3(640, 0, 0);
			headerInstance.goCarousel.SetActive(isActive);
		}
		private static void updatCarouselText()
		{
			string contentTxt = string.Empty;
			switch (viewCategory)
			{
				case Carouselcategory.Mypage:
					if (Game.GlobalData.PlayerData.playerSignInResponseData.header_message_list.Count > 0)
					{
						// With 3 messages, viewId cycles 0, 1, 2, 0, and each call shows the
						// current message and then advances.
						contentTxt = PlayerData.playerSignInResponseData.header_message_list[viewId];
						// 最後まで行ったら最初に戻る
						viewId = ++viewId % PlayerData.playerSignInResponseData.header_message_list.Count;
					}
					break;
				case Carouselcategory.Equiptment:
					break;
				case Carouselcategory.Friend:
					break;
				case Carouselcategory.Inventory:
					break;
				case Carouselcategory.Party:
					break;
				case Carouselcategory.Quset:
					break;
				case Carouselcategory.Scourt:
					break;
				case Carouselcategory.Setting:
					break;
				case Carouselcategory.Shop:
					break;
				default:
					break;
			}
			if (string.IsNullOrEmpty(contentTxt))
			{
				List<MHeaderMarQuee> mmhhMarqueeList = new List<MHeaderMarQuee>();
				// Takes the first entry of this category, in table enumeration order, whose ID is
				// above viewId. With IDs 5 and 7 and viewId 0, calls show 5, then 7, then wrap.
				foreach (DictionaryEntry item in GlobalData.MasterData.headerMarQueeHb)
				{
					var m = item.Value as MHeaderMarQuee;
					if (m.view_category_id == (int)viewCategory)
					{
						mmhhMarqueeList.Add(m);
						if (viewId < m.ID)
						{
							viewId = m.ID;
							contentTxt = m.disp_text;
							break;
						}
					}
				}

				// Once no ID is above viewId, it falls back to the first matching entry found.
				if (string.IsNullOrEmpty(contentTxt) && mmhhMarqueeList.Count > 0)
				{
					viewId = mmhhMarqueeList[0].ID;
					contentTxt = mmhhMarqueeList[0].disp_text;
				}
			}

			// The text stays empty when no source supplies any.
			headerInstance.txtCarousel.text = contentTxt;
		}
	}
}
