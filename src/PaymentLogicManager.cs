/*
 * Runs the client side of an in-app coin purchase as a chain of server requests, each made by
 * adding a BEL*Logic component to this object and continuing in its callback. ItemAgeCheck queries
 * the charge limit and may open a birthday input popup (popupClickedEvent, BELChargeAgeCallBack).
 * ChargeInfoGet may then show an age-based limit notice, and ItemChargeCheck leads to StartPay
 * through PaymentManager. When PaymentManager raises "PurchaseSuccess", StartCheckToServer sends
 * the receipt for verification, retrying on failure, then updates coins and consumes the purchase.
 * ClickLocked is shared by every step to block repeat taps and to drive the communication
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Events;
using Game.GlobalData;
using Game.Language;
using Game.Scene;
using Game.Scene.Battle;
using Game.Scene.Common;
using Game.Scene.Shop;
using UnityEngine;
using FiveRocksUnity;
using Game.MasterEntities;
using GameData = Game.GlobalData;
/// <summary>
/// Singleton that persists across scenes; obtain it only through Instance(), which also registers
/// the purchase event listener.
/// </summary>
public class PaymentLogicManager : MonoBehaviour
{
	private static PaymentLogicManager instance = null;

	private Dictionary<int, string> priceWPID;

	private CheckBirthday checkPopup;

	/// <summary>
	/// Purchase currently being verified; it is cleared once the server accepts it and
	/// PaymentManager consumes it.
	/// </summary>
	private PaymentModel _lastPaymentModel;

	/// <summary>
	/// Product picked for the age and charge checks; ItemAgeCheck keeps the previous one when
	/// called without a model, and StartPay later buys its productID.
	/// </summary>
	private PaymentModel _lastCheckPayment;

	public PaymentLogicManager.EnterPageDel enterPage;

	private bool _clickLocked;

	private int _userAge;

	/// <summary>
	/// Retries left for receipt verification. From 4, a first failure and four retries give five
	/// requests before the restart message, and the count is then reset to 4.
	/// </summary>
	private int _paymentLoop = 4;

	private PaymentModel _clickPaymentModel;

	/// <summary>
	/// Set when the charge limit response has an empty price list; confirming an age notice then
	/// shows a limit error instead of continuing to ItemChargeCheck.
	/// </summary>
	private bool paymentLimitStatus;

	/// <summary>
	/// Holds a purchase whose verification failed, so that ItemAgeCheck, OnApplicationPause and
	/// BackToMypage can retry it instead of starting a new purchase.
	/// </summary>
	private PaymentModel payCheckOpen;

	public UpgradePurchaseList needViewVisiable;

	public PaymentLogicManager.GetAllProCallBack getAllProCallBack;

	private PaymentLogicManager()
	{
	}

	public bool ClickLocked
	{
		get
		{
			return this._clickLocked;
		}
		// Every request step sets this to true before sending and each exit path resets it, so the
		// communication animation stays visible for exactly as long as input is blocked.
		set
		{
			if (value)
			{
				SceneController.GetInstance().ShowCommunicationAnimation(true);
			}
			else
			{
				SceneController.GetInstance().ShowCommunicationAnimation(false);
			}
			MyDebug.Log("lbddk:" + value.ToString());
			this._clickLocked = value;
		}
	}

	/// <summary>
	/// Lazily builds a GameObject under the SDK object, kept through scene loads. The
	/// "PurchaseSuccess" listener is added only on this first call, so it is registered once, and
	/// PaymentManager is created here too.
	/// </summary>
	public static PaymentLogicManager Instance()
	{
		if (PaymentLogicManager.instance == null)
		{
			GameObject gameObject = new GameObject();
			gameObject.name = "PaymentLogicManager";
			gameObject.SetActive(true);
			gameObject.transform.parent = SDKTool.Instance().objSDK.transform;
			PaymentLogicManager.instance = gameObject.AddComponent<PaymentLogicManager>();
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			MyDebug.Log("lbddk Add Event");
			EngineEventManager.GetInstance().AddEventListener("PurchaseSuccess", new EngineEventManager.EventCallback(PaymentLogicManager.instance.PurchaseSuccessCallBack));
			PaymentManager.Instance();
		}
		return PaymentLogicManager.instance;
	}

	/// <summary>
	/// Entry point of a purchase. It does nothing while locked, and if an unverified purchase is
	/// pending it retries that verification instead of starting the age check.
	/// </summary>
	public void ItemAgeCheck(PaymentModel model = null)
	{
		if (this.ClickLocked)
		{
			return;
		}
		if (this.payCheckOpen != null && this._lastPaymentModel != null)
		{
			this.StartCheckToServer(this.payCheckOpen);
			return;
		}
		this.ClickLocked = true;
		if (model != null)
		{
			this._lastCheckPayment = model;
		}
		this.paymentLimitStatus = false;
		// Each request is a new component on this object; its functionDel callback carries the
		// flow on to the next step.
		BELChargeLimitLogic bELChargeLimitLogic = base.gameObject.AddComponent<BELChargeLimitLogic>();
		bELChargeLimitLogic.currency = this._lastCheckPayment.currency;
		bELChargeLimitLogic.price = new int[]
		{
			this._lastCheckPayment.price
		};
		bELChargeLimitLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.BELChargeLimitCallBack);
		bELChargeLimitLogic.SendAPIRequest();
	}

	private void BELChargeLimitCallBack(bool succeed, object obj)
	{
		BELChargeLimitResponse bELChargeLimitResponse = obj as BELChargeLimitResponse;
		bool flag = !succeed;
		if (flag)
		{
			this.ClickLocked = false;
			this.ShowRequestError(bELChargeLimitResponse);
		}
		else
		{
			bool is_error = bELChargeLimitResponse.is_error;
			if (is_error)
			{
				// The reason code "AGE000" opens the birthday input popup, and its answer arrives
				// later in popupClickedEvent. Any other error reason is shown as is.
				bool flag2 = bELChargeLimitResponse.reason != null && bELChargeLimitResponse.reason.Equals("AGE000");
				if (flag2)
				{
					this.ClickLocked = false;
					this.checkPopup = CheckBirthday.CreateInit();
					this.checkPopup.popupClickedEvent = new CheckBirthday.ButtonClickedCallback(this.popupClickedEvent);
					this.checkPopup.Refresh(this.checkPopup.currentStep);
				}
				else
				{
					this.ClickLocked = false;
					SceneController.GetInstance().ShowMessagePopup(bELChargeLimitResponse.code, bELChargeLimitResponse.reason, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
				}
			}
			else
			{
				// An empty but non-null price list marks the limit as reached; a null list leaves
				// paymentLimitStatus false. The flow carries on to ChargeInfoGet either way.
				bool flag3 = bELChargeLimitResponse.price != null && bELChargeLimitResponse.price.Count == 0;
				if (flag3)
				{
					this.paymentLimitStatus = true;
				}
				this._userAge = bELChargeLimitResponse.age;
				this.ChargeInfoGet();
			}
		}
	}

	/// <summary>
	/// Fetches the limit table used to build the age notices and then decides whether to show a
	/// notice or go straight to ItemChargeCheck.
	/// </summary>
	public void ChargeInfoGet()
	{
		this.ClickLocked = true;
		BELChargeInfoLogic bELChargeInfoLogic = base.gameObject.AddComponent<BELChargeInfoLogic>();
		bELChargeInfoLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.BELChargeInfoGetCallBack);
		bELChargeInfoLogic.SendAPIRequest();
	}

	private void BELChargeInfoGetCallBack(bool succeed, object obj)
	{
		BELChargeInfoResponse bELChargeInfoResponse = obj as BELChargeInfoResponse;
		bool flag = !succeed;
		if (flag)
		{
			this.ClickLocked = false;
			this.ShowRequestError(bELChargeInfoResponse);
		}
		else
		{
			bool is_error = bELChargeInfoResponse.is_error;
			if (is_error)
			{
				this.ClickLocked = false;
				SceneController.GetInstance().ShowMessagePopup(bELChargeInfoResponse.code, bELChargeInfoResponse.reason, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
			}
			else
			{
				// The branch depends on the age stored by BELChargeLimitCallBack. For example, age
				// 10 gets the Title2 notice with a cancel message, age 17 the Title1 notice, and
				// age 20 or more skips any notice and calls ItemChargeCheck.
				bool flag2 = this._userAge < 14;
				if (flag2)
				{
					this.ClickLocked = false;
					GameObject original = Resources.Load("prefab/textDescriptionPop") as GameObject;
					GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
					TextDecriptionPop component = gameObject.GetComponent<TextDecriptionPop>();
					// Formatting reads limit_list[0] to [2], so the response must hold at least
					// three limit entries.
					component.descriptStr = string.Format(LanguageJP.Payment_birthdayLimitWarning_Message2, new object[]
					{
						bELChargeInfoResponse.limit_list[0].age_max,
						bELChargeInfoResponse.limit_list[0].price,
						bELChargeInfoResponse.limit_list[1].age_min,
						bELChargeInfoResponse.limit_list[1].age_max,
						bELChargeInfoResponse.limit_list[1].price,
						bELChargeInfoResponse.limit_list[2].age_min,
						bELChargeInfoResponse.limit_list[2].age_max,
						bELChargeInfoResponse.limit_list[2].price
					});
					component.titleStr = LanguageJP.Payment_birthdayLimitWarning_Title2;
					component.buttonCount = 2;
					component.needEndWord = false;
					component.lblDescription.fontSize = 20;
					component.lblDescription.alignment = NGUIText.Alignment.Center;
					// Confirm continues to ItemChargeCheck unless the limit was reached; any other
					// button unlocks input and shows the cancel message.
					component.popupClickedEvent = delegate(PopupButtonType buttonType)
					{
						bool flag5 = buttonType == PopupButtonType.ButtonTypeConfirm;
						if (flag5)
						{
							bool flag6 = this.paymentLimitStatus;
							if (flag6)
							{
								SceneController.GetInstance().ShowMessagePopup(LanguageJP.Payment_LimitError_Title1, LanguageJP.Payment_LimitError_Message1, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
							}
							else
							{
								this.ItemChargeCheck();
							}
						}
						else
						{
							this.ClickLocked = false;
							SceneController.GetInstance().ShowMessagePopup(LanguageJP.Payment_LimitError_Title2, LanguageJP.Payment_LimitError_Message2, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
						}
					};
					SceneController.GetInstance().PushInWindowPopup(gameObject, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
				}
				else
				{
					bool flag3 = this._userAge < 20;
					if (flag3)
					{
						this.ClickLocked = false;
						GameObject original2 = Resources.Load("prefab/textDescriptionPop") as GameObject;
						GameObject gameObject2 = UnityEngine.Object.Instantiate(original2) as GameObject;
						TextDecriptionPop component2 = gameObject2.GetComponent<TextDecriptionPop>();
						component2.descriptStr = string.Format(LanguageJP.Payment_birthdayLimitWarning_Message1, new object[]
						{
							bELChargeInfoResponse.limit_list[0].age_max,
							bELChargeInfoResponse.limit_list[0].price,
							bELChargeInfoResponse.limit_list[1].age_min,
							bELChargeInfoResponse.limit_list[1].age_max,
							bELChargeInfoResponse.limit_list[1].price,
							bELChargeInfoResponse.limit_list[2].age_min,
							bELChargeInfoResponse.limit_list[2].age_max,
							bELChargeInfoResponse.limit_list[2].price
						});
						component2.titleStr = LanguageJP.Payment_birthdayLimitWarning_Title1;
						component2.buttonCount = 2;
						component2.needEndWord = false;
						component2.lblDescription.alignment = NGUIText.Alignment.Center;
						// Only the confirm button is handled here; other buttons leave the flow
						// where it is, and the lock was already released above.
						component2.popupClickedEvent = delegate(PopupButtonType buttonType)
						{
							bool flag4 = buttonType == PopupButtonType.ButtonTypeConfirm;
							if (flag4)
							{
								bool flag5 = this.paymentLimitStatus;
								if (flag5)
								{
									SceneController.GetInstance().ShowMessagePopup(LanguageJP.Payment_LimitError_Title1, LanguageJP.Payment_LimitError_Message1, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
								}
								else
								{
									this.ItemChargeCheck();
								}
							}
						};
						SceneController.GetInstance().PushInWindowPopup(gameObject2, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
					}
					else
					{
						this.ItemChargeCheck();
					}
				}
			}
		}
	}

	/// <summary>
	/// Last server check before payment; on success a warning popup is shown and the store purchase
	/// starts after it is dismissed.
	/// </summary>
	public void ItemChargeCheck()
	{
		this.ClickLocked = true;
		BELChargeCheckLogic bELChargeCheckLogic = base.gameObject.AddComponent<BELChargeCheckLogic>();
		bELChargeCheckLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.BELChargeCheckCallBack);
		bELChargeCheckLogic.SendAPIRequest();
	}

	private void BELChargeCheckCallBack(bool succeed, object obj)
	{
		BELChargeCheckResponse bELChargeCheckResponse = obj as BELChargeCheckResponse;
		bool flag = !succeed;
		if (flag)
		{
			this.ClickLocked = false;
			this.ShowRequestError(bELChargeCheckResponse);
		}
		else
		{
			bool is_error = bELChargeCheckResponse.is_error;
			if (is_error)
			{
				this.ClickLocked = false;
				SceneController.GetInstance().ShowMessagePopup(bELChargeCheckResponse.code, bELChargeCheckResponse.reason, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
			}
			else
			{
				MyDebug.Log("BELChargeCheckCallBack StartPay");
				this.ClickLocked = false;
				// The handler ignores which button was pressed, so dismissing the warning in any
				// way locks input again and starts the purchase of _lastCheckPayment.
				SceneController.GetInstance().ShowMessagePopup(LanguageJP.Payment_Warning_Title, LanguageJP.Payment_Warning_Message, LanguageJP.Payment_Btn_Warning, delegate(PopupButtonType buttonType)
				{
					this.ClickLocked = true;
					this.StartPay(new string[]
					{
						this._lastCheckPayment.productID
					});
				}, false, 0, default(Color));
			}
		}
	}

	/// <summary>
	/// Called by the birthday popup. It sends the date held in checkPopup.rightDate regardless of
	/// buttonType, and the reply moves the popup to its next step.
	/// </summary>
	public void popupClickedEvent(PopupButtonType buttonType)
	{
		BELChargeAgeLogic bELChargeAgeLogic = base.gameObject.AddComponent<BELChargeAgeLogic>();
		bELChargeAgeLogic.birth_year = this.checkPopup.rightDate.Year;
		bELChargeAgeLogic.birth_month = this.checkPopup.rightDate.Month;
		bELChargeAgeLogic.birth_day = this.checkPopup.rightDate.Day;
		bELChargeAgeLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.BELChargeAgeCallBack);
		bELChargeAgeLogic.SendAPIRequest();
	}

	private void BELChargeAgeCallBack(bool succeed, object obj)
	{
		BELChargeAgeResponse bELChargeAgeResponse = obj as BELChargeAgeResponse;
		bool flag = !succeed;
		if (flag)
		{
			this.ClickLocked = false;
			this.ShowRequestError(bELChargeAgeResponse);
		}
		else
		{
			bool is_error = bELChargeAgeResponse.is_error;
			if (is_error)
			{
				this.ClickLocked = false;
				SceneController.GetInstance().ShowMessagePopup(bELChargeAgeResponse.code, bELChargeAgeResponse.reason, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
			}
			else
			{
				// An age above 0 means the date was accepted and the popup shows the warning step;
				// 0 or less sends it to the input error step.
				bool flag2 = bELChargeAgeResponse.age > 0;
				if (flag2)
				{
					this.checkPopup.currentStep = CheckBirthday.innerStep.birthdayWarning;
					this.checkPopup.Refresh(this.checkPopup.currentStep);
				}
				else
				{
					this.checkPopup.currentStep = CheckBirthday.innerStep.birthdayInputError;
					this.checkPopup.Refresh(this.checkPopup.currentStep);
				}
			}
		}
	}

	/// <summary>
	/// The pending CheckLockTime from OnApplicationPause is cancelled first, so the delayed unlock
	/// cannot clear the lock while this verification is still running.
	/// </summary>
	private void StartCheckToServer(PaymentModel model)
	{
		base.CancelInvoke("CheckLockTime");
		this.ClickLocked = true;
		MyDebug.Log("Start check server");
		this._lastPaymentModel = model;
		BELChargeVerifyLogic bELChargeVerifyLogic = base.gameObject.AddComponent<BELChargeVerifyLogic>();
		bELChargeVerifyLogic.currency = model.currency;
		bELChargeVerifyLogic.price = model.price;
		bELChargeVerifyLogic.receipt = model.Receipt;
		bELChargeVerifyLogic.signature = model.signature;
		// The purchase token is sent Base64-encoded as signed_data along with receipt and
		// signature.
		bELChargeVerifyLogic.signed_data = model.GetBase64PurchaseToken();
		bELChargeVerifyLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.StartCheckToServerCallBack);
		bELChargeVerifyLogic.SendAPIRequest();
	}

	private void StartCheckToServerCallBack(bool succeed, object obj)
	{
		BELChargeVerifyResponse bELChargeVerifyResponse = obj as BELChargeVerifyResponse;
		// The three outcomes are: verified normally (coins updated, popup shown), verified with
		// is_background (reason message shown, no coin update), and anything else (retry until
		// _paymentLoop reaches 0).
		bool flag = succeed && !bELChargeVerifyResponse.is_error && !bELChargeVerifyResponse.is_background;
		if (flag)
		{
			this.payCheckOpen = null;
			this._paymentLoop = 4;
			// The old balance is kept so the popup and the "PaymentHasDone" event can show the
			// change. For example, 100 before and current_coin 160 shows 100 and 160 and sends 60.
			int coin = PlayerData.playerSignInResponseData.player.coin;
			PlayerData.playerSignInResponseData.player.coin = bELChargeVerifyResponse.current_coin;
			// The coin value is copied into battle data too when a battle response exists, so both
			// views show the new balance.
			bool flag2 = BattleData.battleResponsData != null;
			if (flag2)
			{
				BattleData.battleResponsData.player.player.coin = bELChargeVerifyResponse.current_coin;
			}
			GameObject gameObject = GameObject.Find("header");
			bool flag3 = gameObject != null;
			if (flag3)
			{
				Header component = gameObject.GetComponent<Header>();
				component.UpdatePlayerData();
			}
			this.ClickLocked = false;
			// Popup, event and analytics happen only when the balance actually changed; consuming
			// the purchase happens in either case.
			bool flag4 = coin != bELChargeVerifyResponse.current_coin;
			if (flag4)
			{
				GameObject original = Resources.Load("prefab/purchaseSuccess") as GameObject;
				GameObject gameObject2 = UnityEngine.Object.Instantiate(original) as GameObject;
				PurchaseSuccessPopup component2 = gameObject2.GetComponent<PurchaseSuccessPopup>();
				component2.setValue(coin.ToString(), PlayerData.playerSignInResponseData.player.coin.ToString());
				SceneController.GetInstance().PushInWindowPopup(gameObject2, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null, false);
				EngineEventManager.GetInstance().DispatchEvent(new EngineEvent("PaymentHasDone", PlayerData.playerSignInResponseData.player.coin - coin));
				FiveRocks.TrackPurchase(this._lastPaymentModel.productID, this._lastPaymentModel.currency, (double)this._lastPaymentModel.price, null);
				Partytrack.sendPayment(this._lastPaymentModel.title, 1, this._lastPaymentModel.currency, (double)this._lastPaymentModel.price);
				GrowthPush.TrackEvent("Payment");
			}
			bool flag5 = this._lastPaymentModel != null;
			if (flag5)
			{
				// Consuming only after the server has accepted the receipt keeps a failed
				// verification from losing the purchase, which stays available for another try.
				PaymentManager.Instance().ConsumePaymentAfterServer(this._lastPaymentModel);
				this._lastPaymentModel = null;
			}
		}
		else
		{
			bool flag6 = succeed && !bELChargeVerifyResponse.is_error && bELChargeVerifyResponse.is_background;
			if (flag6)
			{
				this.payCheckOpen = null;
				this._paymentLoop = 4;
				this.ClickLocked = false;
				bool flag7 = this._lastPaymentModel != null;
				if (flag7)
				{
					// This branch needs _lastPaymentModel. Without it the lock and retry state are
					// reset, but nothing is shown or consumed.
					SceneController.GetInstance().ShowMessagePopup(LanguageJP.Payment_OverFlow_Title, bELChargeVerifyResponse.reason, LanguageJP.Payment_Btn_Warning, null, false, 0, default(Color));
					FiveRocks.TrackPurchase(this._lastPaymentModel.productID, this._lastPaymentModel.currency, (double)this._lastPaymentModel.price, null);
					Partytrack.sendPayment(this._lastPaymentModel.title, 1, this._lastPaymentModel.currency, (double)this._lastPaymentModel.price);
					PaymentManager.Instance().ConsumePaymentAfterServer(this._lastPaymentModel);
					GrowthPush.TrackEvent("Payment");
					this._lastPaymentModel = null;
				}
			}
			else
			{
				// The failed model is kept in payCheckOpen so that later resume paths can retry it
				// after the retries here run out.
				this.payCheckOpen = this._lastPaymentModel;
				bool flag8 = this._paymentLoop == 0;
				if (flag8)
				{
					this.ClickLocked = false;
					MyDebug.Log("PaymentError Need Restart APP");
					this._paymentLoop = 4;
					SceneController.GetInstance().ShowMessagePopup(LanguageJP.Payment_Keep_Going_Title, LanguageJP.Payment_Over_Error_Message, "OK", delegate(PopupButtonType buttonType)
					{
						// After the message the status check is launched with no callback, so the
						// flow ends here and ClickLocked stays false.
						BELStatusCheckLogic bELStatusCheckLogic = base.gameObject.AddComponent<BELStatusCheckLogic>();
						bELStatusCheckLogic.showPopupAtLayer = true;
						bELStatusCheckLogic.functionDel = null;
						bELStatusCheckLogic.needLoadingView = true;
						bELStatusCheckLogic.usesGenericErrorPopup = false;
						bELStatusCheckLogic.launch = true;
					}, false, 0, default(Color));
				}
				else
				{
					this._paymentLoop--;
					// Retries right away with the same model, with no delay between attempts.
					this.StartCheckToServer(this._lastPaymentModel);
				}
			}
		}
	}

	/// <summary>
	/// Gives the callback the cached product list when PaymentManager already has prices. Otherwise
	/// it asks the store for every "android" product in master data, and the answer comes through
	/// the two events. If productHb is null, the callback is never called.
	/// </summary>
	public void GetAllProduction(PaymentLogicManager.GetAllProCallBack del)
	{
		this.getAllProCallBack = del;
		bool flag = PaymentManager.Instance().paymentPriceDic.Count > 0;
		if (flag)
		{
			List<PaymentModel> payments = new List<PaymentModel>(PaymentManager.Instance().paymentPriceDic.Values);
			this.getAllProCallBack(payments);
		}
		else
		{
			bool flag2 = GameData.MasterData.productHb != null;
			if (flag2)
			{
				EngineEventManager.GetInstance().AddEventListener("GetProductInfoSuccess", new EngineEventManager.EventCallback(this.GetProductInfoSuccess));
				EngineEventManager.GetInstance().AddEventListener("GetProductInfoFailed", new EngineEventManager.EventCallback(this.GetProductInfoFail));
				// The array is sized to all master products, but only "android" entries are
				// filled, so slots after index num stay null.
				string[] array = new string[GameData.MasterData.productHb.Count];
				int num = 0;
				foreach (DictionaryEntry dictionaryEntry in GameData.MasterData.productHb)
				{
					MProduct mProduct = (MProduct)dictionaryEntry.Value;
					bool flag3 = mProduct.platform.Equals("android");
					if (flag3)
					{
						array[num++] = mProduct.product_id;
					}
				}
				PaymentManager.Instance().QueryProductInfo(array);
			}
		}
	}

	private void GetProductInfoSuccess(EngineEvent engineEvent)
	{
		List<PaymentModel> list = (List<PaymentModel>)engineEvent.eventParams;
		// Rebuilds the price cache from scratch; Dictionary.Add throws if two models share a
		// productID.
		PaymentManager.Instance().paymentPriceDic = new Dictionary<string, PaymentModel>();
		foreach (PaymentModel current in list)
		{
			PaymentManager.Instance().paymentPriceDic.Add(current.productID, current);
		}
		// Both listeners are removed after either outcome, so each GetAllProduction call that
		// queries the store registers them again.
		EngineEventManager.GetInstance().RemoveEventListener("GetProductInfoSuccess", new EngineEventManager.EventCallback(this.GetProductInfoSuccess));
		EngineEventManager.GetInstance().RemoveEventListener("GetProductInfoFailed", new EngineEventManager.EventCallback(this.GetProductInfoFail));
		bool flag = this.getAllProCallBack != null;
		if (flag)
		{
			this.getAllProCallBack(list);
		}
	}

	private void GetProductInfoFail(EngineEvent engineEvent)
	{
		EngineEventManager.GetInstance().RemoveEventListener("GetProductInfoSuccess", new EngineEventManager.EventCallback(this.GetProductInfoSuccess));
		EngineEventManager.GetInstance().RemoveEventListener("GetProductInfoFailed", new EngineEventManager.EventCallback(this.GetProductInfoFail));
		bool flag = this.getAllProCallBack != null;
		if (flag)
		{
			// A null list tells the caller the query failed; ResumePayment treats null and empty
			// the same way.
			this.getAllProCallBack(null);
		}
	}

	/// <summary>
	/// Re-checks unfinished store purchases, loading product prices first if the cache is empty;
	/// when that load fails or returns nothing, no re-check is made.
	/// </summary>
	public void ResumePayment()
	{
		bool flag = PaymentManager.Instance().paymentPriceDic.Count == 0;
		if (flag)
		{
			this.GetAllProduction(delegate(List<PaymentModel> payments)
			{
				bool flag2 = payments != null && payments.Count > 0;
				if (flag2)
				{
					PaymentManager.Instance().ReCheckComPayment(null);
				}
			});
		}
		else
		{
			PaymentManager.Instance().ReCheckComPayment(null);
		}
	}

	public void StartPay(string[] productIDs)
	{
		// Each product ID is passed on to PaymentManager.StartPay with 1 as its second argument.
		foreach (string productID in productIDs)
		{
			PaymentManager.Instance().StartPay(productID, 1);
		}
	}

	/// <summary>
	/// Listener for "PurchaseSuccess" dispatched with a PaymentModel; it starts receipt
	/// verification for that model.
	/// </summary>
	public void PurchaseSuccessCallBack(EngineEvent e)
	{
		PaymentModel model = (PaymentModel)e.eventParams;
		this.StartCheckToServer(model);
	}

	/// <summary>
	/// Any failed request ends here: a status check is launched and its callback unlocks input.
	/// </summary>
	private void ShowRequestError(Response response = null)
	{
		BELStatusCheckLogic bELStatusCheckLogic = base.gameObject.AddComponent<BELStatusCheckLogic>();
		bELStatusCheckLogic.showPopupAtLayer = true;
		bELStatusCheckLogic.functionDel = new BELGeneralAPILogic.FunctionDel(this.ShowRequestErrorCallBack);
		bELStatusCheckLogic.needLoadingView = true;
		bELStatusCheckLogic.usesGenericErrorPopup = false;
		bELStatusCheckLogic.launch = true;
	}

	private void ShowRequestErrorCallBack(bool succeed, object obj)
	{
		// The lock is released whatever the status check returns; the communication failure popup
		// is shown only when the check succeeds.
		this.ClickLocked = false;
		bool flag = succeed;
		if (flag)
		{
			SceneController.GetInstance().ShowMessagePopup(LanguageJP.PopupTitle_CommuFailedTitle, string.Format(LanguageJP.PopupTitle_CommuFailedText, string.Empty), "OK", null, false, 0, default(Color));
		}
	}

	/// <summary>
	/// Invoked by name through Invoke; it releases a lock that is still held 3 seconds after the
	/// app returns to the foreground.
	/// </summary>
	private void CheckLockTime()
	{
		bool clickLocked = this.ClickLocked;
		if (clickLocked)
		{
			this.ClickLocked = false;
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// On resume a lock left over from the store UI is timed out after 3 seconds, unless
		// StartCheckToServer cancels it by starting a verification first.
		bool flag = !pause && this.ClickLocked;
		if (flag)
		{
			base.Invoke("CheckLockTime", 3f);
		}
		bool flag2 = !pause && this.payCheckOpen != null && this._lastPaymentModel != null;
		if (flag2)
		{
			this.StartCheckToServer(this.payCheckOpen);
		}
	}

	/// <summary>
	/// Retries a verification that is still pending, when both payCheckOpen and _lastPaymentModel
	/// are set, on return to the main page.
	/// </summary>
	public void BackToMypage()
	{
		bool flag = this.payCheckOpen != null && this._lastPaymentModel != null;
		if (flag)
		{
			this.StartCheckToServer(this.payCheckOpen);
		}
	}

	public delegate void EnterPageDel(GameObject obj);

	public delegate void GetAllProCallBack(List<PaymentModel> payments);
}
