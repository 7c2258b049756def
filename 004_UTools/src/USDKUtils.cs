/*
 * Static facade that groups a game's SDK calls into nested static classes: payment, user, channel
 * checks, logging, miscellaneous platform features, sharing, mail, SIM card checks, event
 * forwarding, ranking and server parameters. Most members forward straight to singletons such as
 * UPayment.Instance, UAldenia.Instance or UShareModule. The payment class holds the real logic. A
 * public Buy, Upgrade or QuickUpgrade checks UPayment.Instance.IsCanPay, resolves a price config
 * and hands it to dealPay. dealPay spends materials first, then coin or diamond, and otherwise
 * starts a charge whose result comes back through OnPayResult, which re-enters dealPay using state
 * kept in static fields. A small OnGUI confirm dialog class closes the file.
 */
using UnityEngine;
using UTools;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class USDKUtils  {

	//当前客户端渠道
	public static UGameChannel curChannel =  UGameChannel.默认;


	//打印日志
	public static void LogOnTestChannel( string logStr){
		// Only the Unity editor prints; on a device the message is dropped whatever the channel.
		if (Application.isEditor) {
			Debug.Log(logStr);		
		}
	}
	//显示提示
	public static void ShowTipsOnTestChannel( string tips){
		// Tips show in the editor or when the channel ID equals the test channel code; on any
		// other channel the call does nothing.
		if ( Application.isEditor || USDKUtils.UChannelID.IsTestChannel ) {
				USingletonMono<UPanelManager>.Instance.ShowTips(tips);
		};
	}
	

	#region 支付相关API

	/// <summary>
	/// Wraps UPayment and UPaymentConfigManager. The three public purchase entry points share one
	/// private pipeline, dealPay, whose pending request lives in static fields. The IsCanPay check
	/// at each entry rejects a new request while UPayment reports one active, so that state is not
	/// replaced mid-flow.
	/// </summary>
	public static class UPay{

		#region 支付的属性

		/// <summary>
		/// 总计费金额
		/// </summary>
		public static float TotalPay{
			get{
				// Read live from UPayment.Instance on every access; nothing is cached in this
				// class.
				return UPayment.Instance.TotalPay;
			}
		}
		/// <summary>
		/// 当天计费金额
		/// </summary>
		public static float TodayPay{
			get{
				return UPayment.Instance.TodayPay;
			}
		}

		/// <summary>
		/// 当前是否可以发起支付
		/// </summary>
		public static bool IsCanPay{
			get{
				return UPayment.Instance.IsCanPay;
			}
		}

		#endregion

		/// <summary>
		/// 从计费配置表里查询itemId对应的物品的价格的相关信息
		/// </summary>
		/// <param name="itemId">物品的ItemId</param>
		/// <param name="count">购买数量或升级到的级别</param>
		/// <param name="reason">购买原因, 购买,升级或一件满级[请注意copy表里面的预设值为空,由提供的代码设置时请注意填写购买原因]</param>
		/// <param name="forceMath">如果传true,则一定会去计费点配置表里查询配置。
		/// 如果非强制但是物品对应的计费点配置表里为0或没有配置该字段，则尝试获取物品对应的道具价格配置表里的相关字段的值。
		public static UPayItem GetPayConfigItem(int itemId, int count, UDealPayReason reason,bool forceMath=false){
			// Pure delegation; forceMath passes through, so the fallback to the item price table
			// is decided inside UPaymentConfigManager.
			return UPaymentConfigManager.GetPayConfigItem(itemId, count, reason, forceMath);
		}

		/// <summary>
		/// 从计费配置表里查询chargeId对应的物品的价格的相关信息
		/// </summary>
		/// <param name="chargeId">计费点的ID</param>
		public static UChargeItem GetCharge(int chargeId){
			return UPaymentConfigManager.GetCharge(chargeId);
		}

		/// <summary>
		/// 设置支付监听器[请注意该监听器只有在调用发起支付之前设置有效]
		/// </summary>
		/// <param name="listener">监听器</param>
		public static void SetBeforeStartChargeListener(UOnStartPayListener listener){
			UPayment.Instance.SetPaymentListener(listener);
		}

		/// <summary>
		/// 购买,计费点配置表里找钱,否则使用装备道具配置表里的钱
		/// </summary>
		/// <param name="payItem">计费点配置(可选)</param>
		/// <param name="itemId">道具Id</param>
		/// <param name="buyCount">购买道具的数量</param>
		/// <param name="pageId">付费页ID</param>
		/// <param name="needCheckConfirm">是否需要二次确认</param>
		/// <param name="callback">回调函数</param>
		/// <param name="callChargeWhenCoinOrDiamondNotEnough">金币或钻石不够时是否弹出计费提示框[默认为true]</param>
		public static void Buy(UPayItem payItem, int itemId, int buyCount, int pageId, bool needCheckConfirm, System.Action<UPayResult, int, int> callback,bool callChargeWhenCoinOrDiamondNotEnough=true){

			// Busy guard: when UPayment reports another payment active, the caller gets a 计费中
			// result naming the active charge ID, with -1 for both ints, and nothing is spent.
			if (!UPayment.Instance.IsCanPay) {

				UPayResult r = new UPayResult ();
				r.code = UPayResultCode.计费中;
				r.message = "当前有其他计费点正在调用中，调用的计费点为：" + UPayment.Instance.paySDK.curChargeId;

				if (callback != null) {
					callback (r, -1, -1);
				}

				return;

			}

			// A null payItem means the config is looked up by item and count with reason 购买; that
			// lookup can still return null, which dealPay turns into a 配置未找到 result.
			if (payItem == null) {
				
				payItem = UPaymentConfigManager.GetPayConfigItem (itemId, buyCount, UDealPayReason.购买);

			}

			// The log record carries item, count and page, so the consume log sent after a coin or
			// diamond deduction can be attributed to this purchase.
			ULogData ld = ULogData.Get (UPayReason.购买物品, itemId, buyCount, pageId);
			// force is false and both charge parameters are -1 because no charge has completed
			// yet; only OnPayResult re-enters with force true.
			dealPay(payItem, itemId, buyCount, UDealPayReason.购买,ld,callChargeWhenCoinOrDiamondNotEnough, callback,false,-1,-1, needCheckConfirm);

		}


		/// <summary>
		/// 购买,直接按照计费点发起
		/// </summary>
		public static void DoCharge(int chargeId,bool isBuyItem,int itemIdFor, int consumePath, System.Action<bool> _callback){

			// Adapts the three-argument result to a bool that is true only for 计费成功; the charge ID
			// and the second int are dropped.
			System.Action<UPayResult,int,int> callback =  (ret, cid, p)=>{
				if (_callback != null) _callback(ret.code == UPayResultCode.计费成功);
			};


			// The log reason depends on isBuyItem, the count is fixed at 1, and consumePath goes
			// into the slot the other entry points use for the page ID.
			ULogData ld = ULogData.Get ((isBuyItem ? UPayReason.购买物品 : UPayReason.购买计费点), itemIdFor, 1, consumePath);
			// Goes straight to UPayment without the IsCanPay guard, dealPay or the static pay
			// state, so material, coin and diamond prices play no part.
			UPayment.Instance.StartBuyCharge (chargeId, callback, null,ld);

		}

		/// <summary>
		/// 升级,计费点配置表里找钱,否则使用装备道具配置表里的钱
		/// </summary>
		/// <param name="payItem">指定计费点配置,可以为null,null则在配置里查找</param>
		/// <param name="itemId">道具Id</param>
		/// <param name="toLevel">升级到的级别</param>
		/// <param name="pageId">付费页ID</param>
		/// <param name="callback">回调函数</param>
		/// <param name="callChargeWhenCoinOrDiamondNotEnough">金币或钻石不够时是否弹出计费提示框[默认为true]</param>
		public static void Upgrade(UPayItem payItem, int itemId, int toLevel, int pageId, System.Action<UPayResult, int, int> callback,bool callChargeWhenCoinOrDiamondNotEnough=true){

			// Same busy guard as Buy: reject with 计费中 and -1, -1 before touching any state.
			if (!UPayment.Instance.IsCanPay) {

				UPayResult r = new UPayResult ();
				r.code = UPayResultCode.计费中;
				r.message = "当前有其他计费点正在调用中，调用的计费点为：" + UPayment.Instance.paySDK.curChargeId;

				if (callback != null) {
					callback (r, -1, -1);
				}

				return;

			}

			if (payItem == null) {

				// Here the count is the target level, so the config is looked up per level with
				// reason 升级.
				payItem = UPaymentConfigManager.GetPayConfigItem (itemId, toLevel, UDealPayReason.升级);

			}

			ULogData ld = ULogData.Get (UPayReason.升级物品, itemId, toLevel, pageId);
			// Upgrades always pass needCheckConfirm as true; a caller cannot turn confirmation off
			// through this entry.
			dealPay(payItem, itemId, toLevel, UDealPayReason.升级,ld,callChargeWhenCoinOrDiamondNotEnough,callback,false,-1,-1,true);

		}

		/// <summary>
		/// 一键满级,",计费点配置表里找钱,否则使用装备道具配置表里的钱
		/// </summary>
		/// <param name="payItem">指定计费点配置,可以为null,null则在配置里查找</param>
		/// <param name="itemId">道具Id</param>
		/// <param name="maxLevel">满级配置</param>
		/// <param name="pageId">付费页Id</param>
		/// <param name="callback">回调函数</param>
		/// <param name="callChargeWhenCoinOrDiamondNotEnough">金币或钻石不够时是否弹出计费提示框[默认为true]</param>
		public static void QuickUpgrade(UPayItem payItem, int itemId, int maxLevel,int pageId, System.Action<UPayResult, int, int> callback,bool callChargeWhenCoinOrDiamondNotEnough=true){

			if (!UPayment.Instance.IsCanPay) {

				UPayResult r = new UPayResult ();
				r.code = UPayResultCode.计费中;
				r.message = "当前有其他计费点正在调用中，调用的计费点为：" + UPayment.Instance.paySDK.curChargeId;

				if (callback != null) {
					callback (r, -1, -1);
				}

				return;

			}

			if (payItem == null) {

				// maxLevel is passed as the count, and the reason 一键满级 selects the one-click
				// max-level price.
				payItem = UPaymentConfigManager.GetPayConfigItem (itemId, maxLevel, UDealPayReason.一键满级);

			}


			// Logged with 升级物品 like an ordinary upgrade; only the UDealPayReason passed to dealPay
			// marks the request as one-click.
			ULogData ld = ULogData.Get (UPayReason.升级物品, itemId, maxLevel, pageId);
			dealPay(payItem, itemId, maxLevel, UDealPayReason.一键满级,ld,callChargeWhenCoinOrDiamondNotEnough,callback,false,-1,-1,true);
		}
			
		/// <summary>
		/// These fields hold the pending purchase between dealPay starting a charge and OnPayResult
		/// receiving its result. dealPay overwrites them on every call that has a non-null payItem,
		/// and OnPayResult replays them into dealPay.
		/// </summary>
		private static UPayItem _payItem;
		private static int _itemId;
		private static UDealPayReason _reason;
		private static int _buyCount;
		private static System.Action<UPayResult, int, int> _callback;
		/// <summary>
		/// 1 for diamond, 2 for coin, and -1 when the pending charge is not buying currency;
		/// OnPayResult uses it to turn a failed charge into a currency-shortage code.
		/// </summary>
		private static int _intentToBuyCurrency=-1;
		private static bool _needCheckConfirm = false;
		private static ULogData _logData = null;
		private static bool _callChargeWhenCoinOrDiamondNotEnough = true;

		/// <summary>
		/// Works in stages: reject a missing config, try materials, pick one currency price, try to
		/// deduct it, and otherwise start a charge or report a shortage. A successful charge calls
		/// back into this method with force true and param1 set to the charge ID. The callback
		/// receives the result, a number (a cost, a charge ID, or -1 or 0 on errors) and the
		/// UPayType as an int.
		/// </summary>
		private static void dealPay(UPayItem payItem, int itemId, int count, UDealPayReason reason, ULogData logData,bool callChargeWhenCoinOrDiamondNotEnough, System.Action<UPayResult, int, int> callback,bool force,int param1,int parma2, bool needCheckConfirm){

			UPayResult r = new UPayResult ();
			if (payItem == null) {

				r.code = UPayResultCode.配置未找到;
				string name=UInnerDataManager.GetItemName(itemId);
				// The item name is concatenated between the {0} and {1} placeholders, which the
				// switch below fills. For example, 升级 to level 5 gives 未找到升级 + name + 到5级的价格配置信息.
				// For a reason outside the three cases, the placeholders stay unfilled.
				r.message = "未找到{0}" + name + "{1}的价格配置信息";

				switch (reason) {
				case UDealPayReason.购买:
					r.message = string.Format (r.message, "购买", "x" + count+"个");
					break;
				case UDealPayReason.升级:
					r.message = string.Format (r.message, "升级", "到" + count+"级");
					break;
				case UDealPayReason.一键满级:
					r.message = string.Format (r.message, "一键满级", "");
					break;
				}


				if (callback != null) {
					callback (r, -1, -1);
				}

				return ;
			}

			// The code is set to success up front; the later failure branches overwrite it.
			r.code = UPayResultCode.计费成功;

			// State is saved before any charge starts, so OnPayResult can replay this exact
			// request.
			_payItem = payItem;
			_itemId = itemId;
			_reason = reason;
			_callback = callback;
			_buyCount = count;
			_logData = logData;
			_intentToBuyCurrency = -1;
			_needCheckConfirm = needCheckConfirm;
			_callChargeWhenCoinOrDiamondNotEnough = callChargeWhenCoinOrDiamondNotEnough;

			// currencyType doubles as an item ID: ChangeItemCount, GetItemCount and GetItemName
			// below are called with it directly.
			int currencyType = -1;	// 1 钻石,2 金币,-1 不需要
			int currencyNum = 0;
			bool consumeSend = false;
			UPayType payType = UPayType.无;
								
			#region  先花材料. 如果材料足够，就不去扣货币。始终优先花材料

			// Materials take priority. If every fragment requirement is met, the materials are
			// spent and the coin, diamond and charge prices are ignored. Partial holdings are
			// never consumed.
			if (payItem.priceInFragments != null && payItem.priceInFragments.Count > 0) {

				bool materialNotEnough = false;

				// Checks all entries before deducting anything. For example, a config needing 5 of
				// A and 3 of B, with 6 A and 2 B held, stops at B and spends nothing.
				for (int index = 0; index < payItem.priceInFragments.Count; index++) {

					int localCount = UInnerDataManager.GetItemCount (payItem.priceInFragments [index].itemId);

					if (localCount < payItem.priceInFragments [index].Count) {
						
						materialNotEnough = true;

						break;
					}
				}

				if (materialNotEnough == false) {

					consumeSend = true;

					r.message = "成功使用材料:[";
					for (int index = 0; index < payItem.priceInFragments.Count; index++) {

						UInternalItem item = payItem.priceInFragments [index];
						// A negative delta removes the required count; the boolean return is not
						// checked here, unlike the currency deduction below.
						UInnerDataManager.ChangeItemCount (item.itemId, -item.Count);

						r.message += UInnerDataManager.GetItemName(item.itemId) + " * "+item.Count + ",";
					}


					// Strips the trailing comma left by the loop; the list has at least one entry
					// here, so there is always a comma to remove.
					r.message = r.message.Substring (0, r.message.Length - 1);
					r.message += "]";

					payType = UPayType.材料;

				}

			}

			#endregion


			// Picks one price in the fixed order coin, diamond, charge. For example, a config with
			// coin 200 and diamond 10 is only ever priced in coin.
			if (consumeSend == false) {

				if (payItem.priceInCoin>0) {
					currencyType = 2;
					currencyNum = payItem.priceInCoin;
				} else if (payItem.priceInDiamond>0) {
					currencyType = 1;
					currencyNum = payItem.priceInDiamond;
				} else if (payItem.priceInRMB>0) {

				}else{

					// With no coin, diamond or charge price, a config that lists materials means
					// the materials were short, so this fails with 计费失败 and a list of what was
					// required. Otherwise the item is free.
					if (payItem.priceInFragments !=null && payItem.priceInFragments.Count>0) {

						r.code = UPayResultCode.计费失败;
						r.message = "材料不足:[";
						for (int index = 0; index < payItem.priceInFragments.Count; index++) {

							UInternalItem item = payItem.priceInFragments [index];
							r.message += UInnerDataManager.GetItemName(item.itemId) + " * "+item.Count + ",";
						}


						r.message = r.message.Substring (0, r.message.Length - 1);
						r.message += "]";

						payType = UPayType.材料;
						if (_callback != null) {
							// This failure is reported with 0 and the material pay type, not with
							// the -1 pair used in the missing-config case.
							_callback (r, 0, (int)payType);
						}
						return;
					}

					// Free items count as spent, so the final block grants the reward and reports
					// success with pay type 无.
					consumeSend = true;

					r.message = "免费";

					switch (reason) {
					case UDealPayReason.购买:
						r.message += "购买";
						break;
					case UDealPayReason.升级:
						r.message += "升级";
						break;
					case UDealPayReason.一键满级:
						r.message += "一键满级";
						break;
					}

					payType = UPayType.无;
				}

			}




			if (consumeSend == false) {

				// ChangeItemCount returns whether the deduction happened; only then is the consume
				// log sent and the cost treated as paid. A currencyType of -1 skips straight to
				// the charge or shortage logic.
				if (currencyType != -1 && UInnerDataManager.ChangeItemCount (currencyType, -currencyNum)) {

					UAldenia.Instance.logSender.sendConsumeLog (currencyNum, currencyType, logData);

					consumeSend = true;
					r.message = "消耗"+ (currencyType == 2 ? "金币" : "钻石") + " * " + currencyNum;

					payType = (currencyType == 2) ? UPayType.金币 : UPayType.钻石;
				} else {

					// When a charge price exists, a shortage of coin or diamond, or having no
					// currency price at all, falls back to a paid charge for the item itself.
					if (payItem.priceInRMB>0) {

						// force is true only on re-entry from OnPayResult after a successful
						// charge, so the item counts as bought through the charge point, with
						// param1 as the charge ID.
						if (force) {
							//钻石不足的情况下，则直接切换为计费点购买
							consumeSend = true;
							payType = UPayType.计费点;
							r.message = "计费点"+param1+"支付成功";

						} else {

							// These are the private overloads that call UPayment.StartPayment with
							// OnPayResult as the callback. The result arrives later, so the
							// caller's callback is not invoked in this pass.
							switch (reason) {
							case UDealPayReason.购买:
								Buy (itemId, count, OnPayResult, logData, needCheckConfirm);
								break;
							case UDealPayReason.升级:
								Upgrade (itemId, count, OnPayResult, logData);
								break;
							case UDealPayReason.一键满级:
								QuickUpgrade (itemId, count, OnPayResult, logData);
								break;
							}

						}


					}else{

						//调起
						if (callChargeWhenCoinOrDiamondNotEnough) {
							
							// This local hides the static _buyCount field, so the field keeps the
							// original purchase count for the replay.
							int _buyCount = payItem.priceInLess;
							//配置表里如果钻石不足功能项不填写，则默认是单价*数量，需要补足的金额。否则用计费配置表里的钱来买补足的程度
							if (payItem.priceInLess <= 0) {
								// Without a priceInLess value, the amount bought is the shortfall.
								// For example, a price of 500 coin with 320 held buys 180 of item
								// 2. A positive priceInLess buys that fixed amount instead.
								_buyCount = currencyNum - UInnerDataManager.GetItemCount (currencyType);
							}
							_intentToBuyCurrency = currencyType;
							// Buys the currency itself through a charge. On success, OnPayResult
							// re-runs dealPay, which then tries the currency deduction again.
							Buy (currencyType, _buyCount, OnPayResult, logData, needCheckConfirm);
						} else {
							if (_callback != null) {
								
								// The reason text is the enum member name from Enum.GetName. The
								// message reports how much is held against how much is needed, and
								// the callback gets currencyNum and pay type 无 as its ints.
								r.code = currencyType == 2 ? UPayResultCode.金币不足 : UPayResultCode.钻石不足;
								r.message = "当前{0}数量={1},{2}{3}需要{4}个{5}";

								string name_1 = UInnerDataManager.GetItemName(currencyType);
								int has = UInnerDataManager.GetItemCount (currencyType);

								string s_reason = System.Enum.GetName (typeof(UDealPayReason), reason);
								string name_2 = UInnerDataManager.GetItemName(itemId);

								r.message = string.Format (r.message, name_1, has, s_reason, name_2, currencyNum, name_1);

								_callback (r, currencyNum, (int)payType);
							}
						}

					}
				}
					

			}

				// Every completed path (material, coin, diamond, charge or free) ends here.
				// Branches that started an asynchronous charge or already reported a failure leave
				// consumeSend false.
				if (consumeSend == true) {
					
					// Rewards for charge-point purchases are skipped here; per the existing note,
					// the payment SDK gives those.
					if (payType != UPayType.计费点) {
						if (payItem != null) {
							payItem.GiveReward (); //计费点的赠品奖励会在计费点UPaymentSDK给予
						} 
					}

					if (_callback != null) {
						// The second callback int depends on the pay type: the charge ID for 计费点,
						// the coin or diamond price for those currencies, and 0 for materials or
						// free items.
						int param=0;
						switch(payType){
						

						case UPayType.计费点:
							param = param1;
							break;
						case UPayType.材料:
							break;
						case UPayType.金币:
							param= payItem.priceInCoin;
							break;
						case UPayType.钻石:
							param = payItem.priceInDiamond;
							break;
						}

						_callback (r, param, (int)payType);
					}
				}
			
		}

		/// <summary>
		/// Continuation for charges started by dealPay. On success it replays the saved request
		/// with force true, passing the charge's param1 on. Any other code goes to the saved
		/// callback unchanged, except that 计费失败 while buying coin or diamond is reported as 金币不足 or
		/// 钻石不足.
		/// </summary>
		private static void OnPayResult(UPayResult result, int param1, int param2){

			if (result.code == UPayResultCode.计费成功) {

				dealPay (_payItem, _itemId, _buyCount, _reason, _logData,_callChargeWhenCoinOrDiamondNotEnough, _callback, true, param1, param2, _needCheckConfirm);

			} else {

				if (_callback != null) {

					if (result.code == UPayResultCode.计费失败) {

						if (_intentToBuyCurrency == 2) {
							result.code = UPayResultCode.金币不足;
						} else if (_intentToBuyCurrency == 1) {
							result.code = UPayResultCode.钻石不足;
						}



					}

					_callback (result, param1, param2);

				}
			}

		}



		/// <summary>
		/// Private overloads used only inside dealPay; overload resolution picks them there because
		/// their first argument is an int rather than a UPayItem.
		/// </summary>
		private static void Buy(int itemId, int count, System.Action<UPayResult, int, int> callback,ULogData logData, bool needCheckConfirm){
			StartPayment (itemId, count, UDealPayReason.购买, needCheckConfirm, callback, logData);
		}

		private static void Upgrade(int itemId, int level, System.Action<UPayResult, int, int> callback,ULogData logData){
			// Upgrade and QuickUpgrade always request confirmation; only Buy forwards
			// needCheckConfirm.
			StartPayment (itemId, level, UDealPayReason.升级, true, callback, logData);
		}

		private static void QuickUpgrade(int itemId, int level, System.Action<UPayResult, int, int> callback,ULogData logData){
			StartPayment (itemId, level, UDealPayReason.一键满级, true, callback, logData);
		}

		private static void StartPayment(int itemId, int count, UDealPayReason reason, bool needCheckConfirm, System.Action<UPayResult, int, int> callback, ULogData logData){
			UPayment.Instance.StartPayment (itemId, count, reason, needCheckConfirm, callback, logData);
		}


		#region 大额计费点支付

		/// <summary>
		/// 购买，支持月度计费
		/// </summary>
		/// <param name="chargeId">计费点Id</param>
		/// <param name="onPayResult">支付结果回调</param>
		public static void BuyLargePayment(int chargeId, System.Action<UPayResult,int,int> onPayResult, ULogData logData, string channel="CHANNEL"){

			// Bypasses the IsCanPay guard and dealPay; channel defaults to the literal text
			// CHANNEL.
			UPayment.Instance.StartLargePayment(chargeId, onPayResult, logData, channel);

		}

		public static bool HasLargeCharge(){
			return UPayment.Instance.HasLargeCharge ();
		}

		/// <summary>
		/// 计费点支付成功的次数
		/// </summary>
		/// <returns>The pay success times.</returns>
		/// <param name="chargeId">Charge identifier.</param>
		public static int GetPaySuccessTimes(int chargeId){

			// The count comes from UPayment; this class keeps no tally of its own.
			return UPayment.Instance.GetPaySuccessTimes (chargeId);

		}
			
		#endregion


	}

	#endregion

	#region 玩家信息相关API

	/// <summary>
	/// Read-only views of user data, plus one update call, all on UAldenia.Instance.
	/// </summary>
	public static class UUser {

		/// <summary>
		/// 嗯, 这是余留下来的API
		/// </summary>
		public static string UID{
			get{
				return UAldenia.Instance.UID;
			}
		}

		/// <summary>
		/// 玩家昵称
		/// </summary>
		public static string NickName{
			get{
				return UAldenia.Instance.NickName;
			}
		}

		/// <summary>
		/// 修改后为true
		/// </summary>
		public static bool IsNicknameMofifed {
			get {
				return UAldenia.Instance.IsNicknameMofifed;
			}
		}

		/// <summary>
		/// 修改昵称
		/// </summary>
		public static void UpdateNickName(string nickName, string phoneNum, System.Action<bool, string> callback)
		{
			// The result arrives asynchronously through the callback as a success flag and a
			// string.
			UAldenia.Instance.UpdateNickName (nickName, phoneNum, callback);
		}



	}
		
	#endregion

	#region 平台显示的渠道相关属性

	/// <summary>
	/// Channel checks compare the string from UAldenia.Instance.getChannelID with fixed codes. Each
	/// comparison reads Current again, so a property listing several codes may query the SDK
	/// several times per read.
	/// </summary>
	public static class UChannelID {

		/// <summary>
		/// CMM结算中心带过来的渠道号
		/// </summary>
		public static string Current {
			get {
				return UAldenia.Instance.getChannelID ();
			}
		}

		/// <summary>
		/// 360
		/// </summary>
		public static bool IsQihoo{
		
			get{
				// This is an exact string comparison, so a code that differs in formatting, such
				// as missing leading zeros, gives false.
				return  Current == "0000843" ;
			}
		
		}

		/// <summary>
		/// 百度
		/// </summary>
		public static bool IsBaidu{
		
			get{
				return ( Current == "0001214" || Current == "0002150" || Current == "0000700" ) ;
			}
		
		}

		/// <summary>
		/// oppo
		/// </summary>
		public static bool IsOppo{
		
			get{
				return  ( Current == "0002275" || Current == "0001142" ) ;
			}
		
		}

		/// <summary>
		/// CM 移动手机基地
		/// </summary>
		/// <value><c>true</c> if is cm; otherwise, <c>false</c>.</value>
		public static bool IsCM{
		
			get{
				return Current == "1000000";
			}
		
		}

		/// <summary>
		/// CMMM 移动MM
		/// </summary>
		/// <value><c>true</c> if is cm; otherwise, <c>false</c>.</value>
		public static bool IsCMMM{

			get{
				return Current == "0001582";
			}

		}

		/// <summary>
		/// cu 联通手机基地
		/// </summary>
		public static bool IsCU{
		
			get{
				return Current == "2000000";
			}
		
		}

		/// <summary>
		/// ct 电信手机基地
		/// </summary>
		public static bool IsCT{

			get{
				return Current == "3000000" || Current == "0002160";
			}

		}

		/// <summary>
		/// 4399
		/// </summary>
		/// <value><c>true</c> if is 4399; otherwise, <c>false</c>.</value>
		public static bool Is4399{

			get{
				return Current == "0001062";
			}

		}

		/// <summary>
		/// 华为
		/// </summary>
		/// <value><c>true</c> if is huawei; otherwise, <c>false</c>.</value>
		public static bool IsHuawei{
		
			get{
				return  Current == "0000699";
			}
		
		}

		/// <summary>
		/// vivo
		/// </summary>
		public static bool IsVIVO {

			get {
				return Current == "0002427";
			}

		}

		/// <summary>
		/// pps and pptv
		/// </summary>
		public static bool IsPPS {

			get{
				return Current == "0002195" || Current == "0002196" || Current == "0002197" || Current == "0002341"
					|| Current == "0002343";
			}

		}

		/// <summary>
		/// 阿里OS平台
		/// </summary>
		public static bool IsAliOS{
		
			get{
				return  Current == "0002490";
			}
		
		}

		/// <summary>
		/// 运营商渠道
		/// </summary>
		public static bool IsOperators{
		
			get{
				// True if any of the four carrier checks matches; each of those checks re-reads
				// Current.
				return IsCT || IsCM || IsCMMM || IsCU;
			}
		
		}

		#region 测试渠道查询
		/// <summary>
		/// 测试渠道
		/// </summary>
		/// <value><c>true</c> if is test channel; otherwise, <c>false</c>.</value>
		public static bool IsTestChannel{

			get{
				// Besides this property's callers, it also gates ShowTipsOnTestChannel outside the
				// editor.
				return Current == "999999";
			}

		}
		#endregion
	}

	#endregion

	#region 日志发送相关API

	/// <summary>
	/// Thin wrappers over UAldenia.Instance.logSender; no data is buffered or validated here.
	/// </summary>
	public static class ULogSender {

		/// <summary>
		/// 发送消费日志[没有走计费的一些消费，直接用这个API发送，这种情况下有可能计费SDK还不知道玩家拥有的物品，要主动告知计费SDK]
		/// </summary>
		/// <param name="costCoinOrDiamondCount">消耗的金币或钻石数量</param>
		/// <param name="costItemId">物品的道具Id[金币和钻石的道具ID见csv表]</param>
		/// <param name="data">日志数据,新的计费会用到</param>
		public static void sendConsumeLogWithoutUseUPay(int costCoinOrDiamondCount,int costItemId,ULogData data){
			// This is the same sender dealPay uses after deducting coin or diamond, so consumption
			// that bypasses UPay is logged through the same path.
			UAldenia.Instance.logSender.sendConsumeLog (costCoinOrDiamondCount, costItemId, data);
		}

		/// <summary>
		/// 发送开始游戏通用日志。
		/// </summary>
		public static void SendStartGameLog()
		{
			UAldenia.Instance.logSender.SendStartGameLog ();
		}

		/// <summary>
		/// 发送游戏结束通用日志
		/// </summary>
		public static void SendGameOverLog(bool isWin,int revieveCount,float distance,float score,int gameTimeSeconds,int coinCollection)
		{
			UAldenia.Instance.logSender.SendGameOverLog (isWin, revieveCount, distance, score, gameTimeSeconds, coinCollection);
		}
			
		/// <summary>
		/// 发送页面离开的专有日志。
		/// </summary>
		/// <param name="isPage">true 表示进入该页面，false,离开该页面</param>
		/// <param name="from">从哪个页面来</param>
		/// <param name="to">去往哪个页面</param>
		public static void SendPageLog(bool isPage,string from,string to, string mark )
		{
			UAldenia.Instance.logSender.SendPageLog (isPage, from, to, mark);
		}

		/// <summary>
		/// 发送付费消费日志[填写地方进行修改]
		/// </summary>
		/// <param name="costType">消费类型(购买，升级)</param>
		/// <param name="costForItem">消费为哪个物品(购买操作:指购买哪个物品？升级操作:用钻石升级等级装备和道具,传入醒目表装备或道具ID；角色升级或角色技能升级传入醒目表角色技能Id)</param>
		/// <param name="costCount">消费数量(购买数量，升级到的级数，比如100金币购买道具，则该项填写100，比如200钻石升级装备到20级，则该项填写20)</param>
		/// <param name="countAfterCost">购买或升级后剩余数量</param>
		/// <param name="levelAfterCost">升级后的级别，如果不是升级或购买,传1.</param>
		/// <param name="pageId">计费点所在界面</param>
		public static void send307ConsumeLog(UPayReason costType, int costForItem, int costCount, int costItemId, int countAfterCost, int levelAfterCost, int pageId){

			// All arguments pass through unchanged; their units and meanings are those given in
			// the doc comment.
			UAldenia.Instance.logSender.send307ConsumeLog (costType, costForItem, costCount, costItemId, countAfterCost, levelAfterCost, pageId);

		}

		/// <summary>
		/// 发送付游戏玩法消费日志 [填写地方进行修改]
		/// </summary>
		/// <param name="result">成功还是失败</param>
		/// <param name="costItemId">玩法用的物品ID</param>
		/// <param name="modeName">玩法类型（依次为Id）</param>
		/// <param name="diamondNumRemain">钻石总数</param>
		/// <param name="roleIds">使用的角色Id列表</param>
		/// <param name="playerLevel">玩家等级</param>
		/// <param name="gameTimeSeconds">本局游戏用时(单位：秒)</param>
		public static void send307PlayLog(int result,int costItemId, int itemCostCount, int modeName, int diamondNumRemain, string roleIds, int playerLevel, int gameTimeSeconds){

			UAldenia.Instance.logSender.send307PlayLog ( result,  costItemId, itemCostCount,  modeName,  diamondNumRemain,  roleIds,  playerLevel,  gameTimeSeconds);

		}

		/// <summary>
		/// 发送完成任务日志
		/// </summary>
		/// <param name="type">奖励类型 0为道具</param>
		/// <param name="items">物品ID列表，以","间隔</param>
		/// <param name="param1">参数1:成功完成之后赋值填写，无特殊用“NONE”来填写。dailytaskid</param>
		/// <param name="param2">参数2:可填写失败完成之后重试后的状态,可以填写可扫荡或不可扫荡。["NONE", "可扫荡", "不可扫荡"] 按任务完成类型来填写</param>
		public static void send307ProductLog(int type, string items, string param1, string param2){

				UAldenia.Instance.logSender.send307ProductLog (type, items, param1, param2);

		}

	}



	#endregion

	#region 杂项相关API

	/// <summary>
	/// 发布一些杂乱的API
	/// </summary>
	public static class UCommon{

		/// <summary>
		/// 启动游戏的的时间
		/// </summary>
		public static System.DateTime StartTime{
			get{
				return UAldenia.Instance.startTime;
			}
		}

		/// <summary>
		/// 关于
		/// </summary>
		public static string AboutText{
			get{
				// The about, help, more-games, music, special-user and monthly values are read
				// from UPayment.Instance.paySDK on each access.
				return UPayment.Instance.paySDK.GetAbout();
			}
		}

		/// <summary>
		/// 帮助
		/// </summary>
		public static string HelpText{
			get{
				return UPayment.Instance.paySDK.GetHelp();
			}
		}

		public static bool HaveMoreGame{

			get{
				return UPayment.Instance.paySDK.HaveMoreGame();
			}

		}

		public static void StartMoreGame(){
			UPayment.Instance.paySDK.StartMoreGame();
		}

		public static bool IsMusicOpen{

			get{
				return UPayment.Instance.paySDK.IsMusicOpen();
			}

		}


		public static bool IsSpecialUser {
			get {
				return UPayment.Instance.paySDK.IsSpecialUser;
			}
		}


		public static bool MonthlyStatus {
			get {
				return UPayment.Instance.paySDK.MonthlyStatus;
			}
		}

		public static int TopChargePageId{

			get{
				// Comes from ULogPageManager rather than from the pay SDK.
				return ULogPageManager.Instance.TopPageId;
			}

		}

		/// <summary>
		/// 是否有网络
		/// </summary>
		public static bool IsHaveInternet {
			get {
				return UAldenia.Instance.IsHaveInternet;
			}
		}

		/// <summary>
		/// 此方法废弃
		/// </summary>
		public static void InitOperator(){

			// Still forwards to the pay SDK, despite being marked obsolete.
			UPayment.Instance.paySDK.InitOperator();

		}

		public static void SetMobileNet(bool isOpen){

			UPayment.Instance.paySDK.SetMobileNet(isOpen);

		}


		public static void OpenKefu()
		{
			UAldenia.Instance.OpenKefu();
		}

		public static void GetAdPage()
		{
			UAldenia.Instance.GetAdPage();
		}

		public static void GetTotelPriceFromServer(System.DateTime start,
			System.DateTime end,
			System.Action<string> _getTotalPriceCallback)
		{
			// The date range is passed unchanged, and the result string comes back through the
			// callback.
			UAldenia.Instance.GetTotelPriceFromServer(start, end, _getTotalPriceCallback);
		}

		public static void OpenWebPage(string data = "",string linkType="normal")
		{
			UAldenia.Instance.OpenWebPage(data, linkType);
		}

		public static void OpenOnlineChatRoom(int vipLevel)
		{
			UAldenia.Instance.OpenOnlineChatRoom(vipLevel);
		}

		/// <summary>
		/// 活动界面
		/// </summary>
		/// <returns><c>true</c>, if activity page was shown, <c>false</c> otherwise.</returns>
		/// <param name="autoAlertTip">If set to <c>true</c> auto alert tip.</param>
		public static bool ShowActivityPage(bool autoAlertTip = true)
		{
			// Returns the SDK's own answer on whether the page was shown.
			return UAldenia.Instance.ShowActivityPage(autoAlertTip);
		}

		//大按钮窗口
		public static void ShowInitAdBuyPosition(int position)
		{
			UAldenia.Instance.ShowInitAdBuyPosition(position);
		}

		//开启积分墙
		//type为0是 打开全部偏好第一个界面为（精品推荐底部按钮，如果没有精品推荐则默认第一个位置打开，位置固定）
		//type为1为第一个位置（精品推荐的底部按钮）
		public static void ShowSDKRank(string type="0")
		{
			// type is a string code, "0" by default; its meanings are in the comments above.
			UAldenia.Instance.ShowSDKRank (type);
		}
			
		public static void GameArchive(string data, System.Action<bool, string> callback){
			UAldenia.Instance.GameArchive (data, callback);
		}

		public static bool CanShowLottery(){
			return UAldenia.Instance.CanShowLottery ();
		}

		public static bool UseValidateUI()
		{
			return UAldenia.Instance.UseValidateUI();
		}

		/// <summary>
		/// 此方法废弃
		/// </summary>
		public static bool UseValidateUI(bool isGift)
		{
			// Kept alongside the parameterless form; both forward to a UAldenia method of the same
			// name.
			return UAldenia.Instance.UseValidateUI(isGift);
		}
			
		public static void GetCDKeyData(string cdKey, System.Action<bool, string> callback){
			UAldenia.Instance.GetCDKeyData (cdKey, callback);
		}


		/// <summary>
		/// 调用一些不定的方法(long,int,float),调用平台端的方法
		/// callback用来获取平台端的回调信息
		/// 注:参数最终会转换为Dcitonary<string,object>(json格式)传入
		/// </summary>
		/// <param name="methodKey">Method key.</param>
		/// <param name="param">Parameter.</param>
		/// <param name="callback">Callback.</param>
		public static void CallCommonMethod(string methodKey,Dictionary<string,string> param,System.Action<string> callback)
		{
			// param is forwarded as is; per the doc comment, the platform receives it as JSON.
			UAldenia.Instance.CallCommonMethod(methodKey, param, callback);
		}



		/// <summary>
		/// 获得进入主界面弹出的推送礼包[-1表示没有此类推送礼包]
		/// </summary>
		/// <returns>The push gifts.</returns>
		public static int HasGiftToShow(int pageId){
			// A return of -1 means no gift applies to this page.
			return UShowGiftsBoxManager.Instance.HasGiftToShow (pageId);
		}

		/// <summary>
		/// 尝试进入主界面弹出的推送礼包[弹出一个,弹出后走完购买流程或选择跳过后再考虑下一个礼包弹不弹出，服务器端配置的多个礼包会依次弹出(如果符合条件的情况下)]
		/// </summary>
		/// <param name="callback">-1 失败，0 成功不购买,1 成功并购买.</param>
		public static void TryShowPushGift(int pageId, System.Action<int> callback){
			// The callback receives -1, 0 or 1 as the summary describes; gifts are shown one at a
			// time.
			UShowGiftsBoxManager.Instance.TryShow (pageId, callback);
		}

		/// <summary>
		/// 官方正版4399 游戏SDK-游戏联运 获取礼包配置[礼包配置表里最多四行数据，目前控制在三行以内]
		/// </summary>
		public static void getPacksData(System.Action<string> callback){
			UAldenia.Instance.getPackageListData (callback);
		}

		/// <summary>
		/// 判断是否有SDK自身的推广数据[很少用，SDK会自己判断是否要用，此API慎用]
		/// </summary>
		/// <returns><c>true</c>, if SD kspread data was hased, <c>false</c> otherwise.</returns>
		public static bool hasSDKPromotionData(){
			return UAldenia.Instance.hasSpreadData ();
		}

		/// <summary>
		/// SDK自身的推广[广告],如果回调结果为true则是推广成功并成功打开了推广时的跳转链接[搭配hasSDKPromotionData()使用]
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void showSDKPromotionDialog(System.Action<bool> callback){
			// Pair this with hasSDKPromotionData, which reports whether there is anything to show.
			UAldenia.Instance.showSpreadDialog (callback);
		}


		public static void GetClipboardContent(System.Action<string> callback)
		{
			UAldenia.Instance.GetClipboardContent (callback);
		}

		public static void CopyMessageToClipboard(string message)
		{
			UAldenia.Instance.CopyMessageToClipboard (message);
		}

		/// <summary>
		/// 获取排位赛排行榜数据 callback返回jsonstr
		/// </summary>
		/// <param name="callback">Callback.</param>
		///	Json Key:
		///	first_uid[第1名账号],first_icon[第1名头像],first_name[第1名昵称],
		///	first_win[第1名胜场数],first_same[第1名平手数],first_lose[第1名败场数],
		///	first_score[第1名积分],first_rank[第1名排位]
		public static void getArenaList(System.Action<string> callback) {
			// Returns JSON text through the callback; parsing is left to the caller.
			UAldenia.Instance.getArenaList (callback);
		}

		/// <summary>
		/// 为玩家匹配对手
		/// </summary>
		/// <param name="callback">Callback.</param>
		/// Json Key:
		/// 	rival_uid[对手ID],rival_name[对手昵称],rival_win[对手胜场数],
		/// 	rival_same[对手平手数],rival_lose[对手败场数],rival_score[对手积分],
		/// 	rival_rank[对手排位],rival_icon[对手头像],rival_level[对手等级],
		/// 	self_score[我的积分]
		public static void getArenaRival(System.Action<string> callback) {
			UAldenia.Instance.getArenaRival (callback);
		}

		/// <summary>
		/// 上传本局游戏结果
		/// </summary>
		/// <returns>The arena result.</returns>
		/// <param name="rival_uid">对手ID</param>
		/// <param name="is_win">是否胜利 返回0败、1胜、2平</param>
		/// <param name="callback">Callback.</param>
		/// Json Data:
		///	{"data":
		///		[{
		///			"self_score":"569",
		///			"level":"0",
		///			"ret":"0",
		///			"message":"招募成功"
		///		}],
		///	}
		public static void submitArenaResult(string rival_uid,string is_win,string my_srore,string rival_score, System.Action<string> callback) {
			// All values, including the result and both scores, travel as strings.
			UAldenia.Instance.submitArenaResult (rival_uid, is_win, my_srore, rival_score, callback);
		}

		/// <summary>
		/// 是否从游戏中心跳转到游戏
		/// </summary>
		/// <returns><c>true</c>, if form game center was ised, <c>false</c> otherwise.</returns>
		public static bool isFormGameCenter() {
			return UAldenia.Instance.isFormGameCenter ();
		}

		/// <summary>
		/// 打开游戏中心
		/// </summary>
		public static void launchGameCenter() {
			UAldenia.Instance.launchGameCenter ();
		}



		//设置语言参数类型
		public static void setLanguageInf(ULanguageInf inf)
		{
			UAldenia.Instance.setLanguageInf (inf);
		}



	}

	#endregion

	#region 分享到各个平台的媒体API

	/// <summary>
	/// Forwards sharing and invite calls to UShareModule without changing the arguments.
	/// </summary>
	public static class UShare{

		public static void shareToQQ(string qqAppId, string title, string message, string summary, string imgUrl){
			UShareModule.shareToQQ (qqAppId, title, message, summary, imgUrl);
		}

		public static void shareToWXFriend(string message, string summary){
			UShareModule.shareToWXFriend (message, summary);
		}

		public static void shareToWXTimeLine(string message, string summary){
			UShareModule.shareToWXTimeLine (message, summary);
		}

		public static void shareImageToWX(string imagePath){
			UShareModule.shareImageToWX (imagePath);
		}

		public static void getInviteInfo(System.Action<string> callback)
		{
			UShareModule.getInviteInfo (callback);
		}

		public static void submitShareResult(string firentInviteCode, System.Action<string> callback)
		{
			UShareModule.submitShareResult (firentInviteCode, callback);
		}

	}

	#endregion



	#region 官方的邮件相关API

	/// <summary>
	/// Mail calls are forwarded to UAldenia.Instance; list and delete results come back as strings.
	/// </summary>
	public static class UMail {

		/// <summary>
		/// 设置4399游戏平台邮件数量监听器
		/// </summary>
		/// <param name="listener">Listener.</param>
		public static void SetMailCountListener(System.Action<int> listener){

			UAldenia.Instance.SetMailCountListener(listener);

		}

		/// <summary>
		/// 显示4399游戏平台邮件窗口
		/// </summary>
		public static void ShowMailDialog(string linkType="normal"){

			UAldenia.Instance.ShowMailDialog (linkType);

		}

		/// <summary>
		/// 获取Sdk管理端的自定义邮件信息
		/// </summary>
		/// <param name="callback">返回邮件信息的回调函数(内含邮件标题，时间，附件等相关信息)</param>
		public static void getMailList(System.Action<string> callback){

			UAldenia.Instance.getMailList (callback);

		}

		/// <summary>
		/// 删除SDk管理段的自定义邮件信息(需要登陆此款游戏的第一个账号)
		/// </summary>
		/// <param name="ids">待删除邮件的邮件ID</param>
		/// <param name="callback">删除成功之后的回调函数</param>
		public static void delMailList(List<string> ids,System.Action<string> callback){

				// Forwards to delMail; per the summary, deletion needs the game's first account to
				// be logged in.
				UAldenia.Instance.delMail (ids, callback);

		}

	}

	#endregion

	#region 电信运营商相关API

	/// <summary>
	/// Card-type flags are read from the pay SDK on each access.
	/// </summary>
	public static class UPhoneCard {

		/// <summary>
		/// 是不是CT判定卡
		/// </summary>
		/// <value><c>true</c> if is ctcard; otherwise, <c>false</c>.</value>
		public static bool IsCTCard{
		
			get{
				return UPayment.Instance.paySDK.IsCTCard;
			}
		
		}

		/// <summary>
		/// 是不是CM判定卡
		/// </summary>
		/// <value><c>true</c> if is cmcard; otherwise, <c>false</c>.</value>
		public static bool IsCMCard{
		
			get{
				return UPayment.Instance.paySDK.IsCMCard;
			}
		
		}

		/// <summary>
		/// 是不是CU判定卡
		/// </summary>
		/// <value><c>true</c> if is cucard; otherwise, <c>false</c>.</value>
		public static bool IsCUCard{
		
			get{
				return UPayment.Instance.paySDK.IsCUCard;
			}
		
		}

	}

	#endregion

	#region 回调事件监听的API
	/// <summary>
	/// Custom add and remove accessors forward subscriptions to events on UAldenia and UPayment, so
	/// the handlers are stored on those classes rather than here.
	/// </summary>
	public static class UListeners{

		/// <summary>
		/// 监听SDK显示的Dialog是否显示
		/// </summary>
		public static event System.Action<bool> OnSDKDialogShowEvent{
		
			add{
				UAldenia.OnSDKDialogShowEvent += value;
			}
			remove{
				UAldenia.OnSDKDialogShowEvent -= value;
			}
		
		}

		/// <summary>
		/// 监听SDK自身登录相关的事件
		/// </summary>
		public static event System.Action<bool> OnChannelLoginListener{
			add{
				UAldenia.OnChannelLoginListener += value;
			}
			remove{
				UAldenia.OnChannelLoginListener -= value;
			}
		}

		/// <summary>
		/// 监听SDK获取到游戏联运礼包数据之后执行
		/// </summary>
		public static event System.Action OnGotPackageListData{
		
			add{
				UAldenia.OnGotPackageListData += value;
			}
			remove{
				UAldenia.OnGotPackageListData -= value;
			}
		
		}

		/// <summary>
		/// 监听SDK初始化开始执行的方法
		/// </summary>
		public static event System.Action OnInit{

			add{
				UAldenia.OnInit += value;
				// A handler added after initialization runs at once, so late subscribers still see
				// OnInit; it also stays subscribed for any later raise.
				if (UAldenia.isAlreadyInited) {
					value ();
				}
			}
			remove{
				UAldenia.OnInit -= value;
			}

		}

		/// <summary>
		/// 是获得刚打开应用的礼包领取推送的数据后调用
		/// </summary>
		public static event System.Action<string> OnGotServerRewardData{
		
			add{
				UAldenia.OnGotServerRewardData += value;
			}
			remove{
				UAldenia.OnGotServerRewardData -= value;
			}
		
		}

		/// <summary>
		/// 触发支付的时候发生，把赠品事件传进去,是第一个方法
		/// </summary>
		public static event System.Action<bool,int> OnPayTriggerEvent{
		
			add{
				// This is a static event on the UPayment type, unlike OnPayEvent below, which
				// lives on the instance.
				UPayment.OnPayTriggerEvent += value;
			}
			remove{
				UPayment.OnPayTriggerEvent -= value;
			}
		
		}

		/// <summary>
		/// 每次计费返回之后执行 [参数的含义：(是否成功,计费点ID,计费金额,计费日志数据)]
		/// </summary>
		public static event System.Action<bool,int,float,ULogData> OnPayEvent{
		
			add{
				// Subscribing and unsubscribing both go through UPayment.Instance.
				UPayment.Instance.OnPayEvent += value;
			}
			remove{
				UPayment.Instance.OnPayEvent -= value;
			}
		
		}

	}

	#endregion

	#region 游戏排行榜的相关API

	/// <summary>
	/// Forwards to URank; no scores are stored here.
	/// </summary>
	public static class URankManager{

		/// <summary>
		/// 获得游戏中保存过的玩家的最高分数
		/// </summary>
		/// <value>The max score.</value>
		public static float MaxScore{
			get{
				return URank.MaxScore ;
			}
		}

		/// <summary>
		/// 获得游戏中保存过的玩家的最高距离
		/// </summary>
		/// <value>The max distance.</value>
		public static float MaxDistance{
			get{
				return  URank.MaxDistance;
			}
		}

		/// <summary>
		/// 保存距离
		/// </summary>
		/// <param name="dis">Dis.</param>
		public static bool SaveDistance(int dis)
		{
			// Takes an int, while MaxDistance is exposed as a float.
			return URank.SaveDistance(dis);
		}

		/// <summary>
		/// 玩家在游戏结束时处理排行榜显示(玩家如果过关更新排行榜显示)
		/// </summary>
		/// <param name="score">玩家在游戏结束时的分数</param>
		public static void HandlePlayerScoreOnGameOver(int score)
		{
			URank.HandlePlayerScoreOnGameOver(score);
		}

		/// <summary>
		/// 获得游戏中的排行榜信息(最终经过转化放到对象里，回调返回对象)
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public static void GetGameRank(System.Action<URankData> callBack)
		{
			URank.GetGameRank(callBack);
		}

	}

	#endregion

	#region 游戏内服务器控制表配置相关API[就是4399的服务器配置表]

	/// <summary>
	/// 本API对应于4399的服务器配置表
	/// </summary>
	public static class UServerData {

		#region 此API已经不支持

		/// <summary>
		/// SDK2.0.3以后只能使用访问服务器配置下发的参数的API来访问服务器控制参数,参数活动的地址为"获取参数接口"的API
		/// </summary>
		internal static string serverControlData = "";
		/// <summary>
		/// Starts empty; being internal, it can only be read or filled by code in the same
		/// assembly.
		/// </summary>
		internal static Dictionary<string,string> serverDynamicData = new Dictionary<string,string>();
		public static bool isNeedCurrencyConfirm = false;
		public static bool isOpenChannelIcon = false;
		#endregion

		/// <summary>
		/// 得到服务器控制表的键对应的布尔值
		/// </summary>
		/// <returns><c>true</c>, if server parame was gotten, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultVal">Default value.</param>
		public static bool GetServerParamB(string key,bool defaultVal)
		{
			// Each typed getter passes the key and the caller's default to GMGSDK unchanged.
			return GMGSDK.GetServerParamB (key, defaultVal);
		}

		/// <summary>
		/// 得到服务器控制表的键对应的整形值
		/// </summary>
		/// <returns>The server paraf.</returns>
		/// <param name="key">Key.</param>
		/// <param name="deaultVal">Deault value.</param>
		public static int GetServerParamI(string key,int deaultVal)
		{
			return GMGSDK.GetServerParamI (key, deaultVal);
		}

		/// <summary>
		/// 得到服务器控制表的键对应的浮点值
		/// </summary>
		/// <returns>The server paraf.</returns>
		/// <param name="key">Key.</param>
		/// <param name="deaultVal">Deault value.</param>
		public static float GetServerParamF(string key,float deaultVal)
		{
			return GMGSDK.GetServerParamF (key, deaultVal);
		}

		/// <summary>
		/// 得到服务器控制表的键对应的字符串值
		/// </summary>
		/// <returns>The server paras.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultVal">Default value.</param>
		public static string GetServerParamS(string key,string defaultVal)
		{
			return GMGSDK.GetServerParamS (key, defaultVal);
		}
	}

	#endregion


}

/// <summary>
/// 计费的确认面板,只用于测试途中.
/// </summary>
class UTestPayConfirm : MonoBehaviour{


	/// <summary>
	/// Set by ShowPage; inited stays false until then, so OnGUI draws nothing.
	/// </summary>
	string title = "";
	System.Action<bool> OnChooseResult = null;
	bool inited = false;

	/// <summary>
	/// Assigned in Awake, so it points at the most recently created dialog. Unity's null check on a
	/// destroyed object makes Show build a new dialog after a button is pressed.
	/// </summary>
	private static UTestPayConfirm instance;

	private void Awake(){
		instance = this;
	}

	/// <summary>
	/// Builds the dialog lazily: a GameObject under the scene object named Canvas, a grey
	/// background Image, then this component. A Canvas object must exist, or Find returns null and
	/// reading its transform throws.
	/// </summary>
	public static void Show(string text,System.Action<bool> onCallback){

		if (instance == null) {

			GameObject go = new GameObject ("计费确认框");
			go.transform.parent = GameObject.Find("Canvas").transform;
			var im = go.AddComponent<UnityEngine.UI.Image> ();
			im.GetComponent<RectTransform> ().SetAsLastSibling ();
			// Multiplying Color.white scales all four channels, alpha included, giving a grey at
			// about half opacity.
			im.color = Color.white * 0.5019608f;
			RectTransform cameraRectTransform = im.GetComponent<RectTransform>();

			cameraRectTransform.anchoredPosition=new Vector2(0.5f, 0.5f);
			go.transform.localPosition = new Vector3 (0, 0, -3000);

			// AddComponent runs Awake on an active object immediately, which sets instance before
			// ShowPage is called below.
			go.AddComponent<UTestPayConfirm> ();

		}

		// On an existing dialog, this replaces the text and callback; the earlier callback is
		// never called.
		instance.ShowPage (text,onCallback);
	
	}

	void ShowPage(string text,System.Action<bool> onCallback){
		title = text;
		OnChooseResult = onCallback;
		inited = true;
	}


	/// <summary>
	/// Draws on every GUI pass after ShowPage: a label and two buttons in an area placed at one
	/// third of the screen width and two fifths of its height. At 1920x1080 the area starts at 640,
	/// 432 and is 960 by 216, with each button 384 by 54.
	/// </summary>
	void OnGUI(){
		if (!inited) { 
			return;
		}
		GUI.color = Color.white;
		// Integer division happens before the multiply: Screen.height/5*2 on 1080 is 216*2, which
		// is 432.
		GUILayout.BeginArea (new Rect(Screen.width/3,Screen.height/5*2,Screen.width/2,Screen.height/5));
		GUILayout.Label (title,GUILayout.Width(Screen.width/2),GUILayout.Height(Screen.height/10));


		GUILayout.BeginHorizontal ();

		// Each button reports its choice once and destroys the dialog object, so a later Show
		// builds a fresh one.
		if (GUILayout.Button ("取消", GUILayout.Width (Screen.width / 5), GUILayout.Height (Screen.height / 20))) {
			if (OnChooseResult != null) {
				OnChooseResult (false);
			}
			Destroy (gameObject);
		}

		GUILayout.Space (20);

		if (GUILayout.Button ("确认", GUILayout.Width (Screen.width / 5), GUILayout.Height (Screen.height / 20))) {
			if (OnChooseResult != null) {
				OnChooseResult (true);
			}
			Destroy (gameObject);
		}

		GUILayout.EndHorizontal ();

		GUILayout.EndArea ();
	}


}
