/*
 * Connects the shop screen to the server's shop requests. Each public method stores the caller's
 * callback in an event field for that request kind, builds a request message with a private
 * success handler, and sends it. The handler then passes the parsed reply to the stored callback.
 * Because the field is assigned rather than added to, only the latest callback of each kind is
 * kept, so overlapping requests of one kind all report to the most recent caller. Error handlers
 * turn status codes into dialogs and return true for the statuses they handle.
 */
using Network;
using DataBase;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Shop
{
    /// <summary>
    /// ショップ画面とネットワーク間の橋渡しManager
    /// </summary>
    public class ShopApiManager
    {
        public delegate void GetIapInfoCallback(MessageShopGetInfoIap _info);
        public event GetIapInfoCallback getIapCallback;
        public delegate void GetItemInfoCallback(List<ShopItemData> _list);
        public event GetItemInfoCallback getItemCallback;
        public delegate void PurchaseIapCallback(int _iapPoint,string _payLoad);
        public event PurchaseIapCallback purchaseIapCallback;
        public delegate void PurchaseItemCallback(int _iapPoint);
        public event PurchaseItemCallback purchaseItemCallback;
        public delegate void PurchasePlayerCountCallback(int _iapPoint);
        public event PurchasePlayerCountCallback purchasePlayerCountCallback;
        /// <summary>
        /// History callbacks receive the message's int count and page fields cast to uint.
        /// </summary>
        public delegate void PurchaseHistoryCallback(uint _itemCount, uint _currentPageNumber, uint _maxPageNumber,List<PurchaseData> _histories);
        public event PurchaseHistoryCallback purchaseHistoryCallback;
        public delegate void IapHistoryCallback(uint _itemCount, uint _currentPageNumber, uint _maxPageNumber,List<IapPointAdditionData> _histories);
        public event IapHistoryCallback iapPointHistoryCallback;

        /// <summary>
        /// ショップ課金情報取得
        /// </summary>
        public void GetShopIapInfo(GetIapInfoCallback _callback)
        {
            // Assignment replaces any earlier callback of this kind.
            this.getIapCallback = _callback;

            // No error handler is passed, so this class takes no action when the request fails.
            MessageShopGetInfoIap message = 
                new MessageShopGetInfoIap(new Message.CallbackSuccess(GetShopIapInfoCallback),null);
            message.Send();
        }
        private bool GetShopIapInfoCallback(Message _message)
        {
            // The as cast gives null if the reply is a different message type, and the callback
            // then receives null.
            MessageShopGetInfoIap message = _message as MessageShopGetInfoIap;

            if (this.getIapCallback != null)
            {
                this.getIapCallback(message);
            }

            Debug.Log("MessageShopGetInfoIap！！");
            return true;
        }

        /// <summary>
        /// ショップ情報取得
        /// </summary>
        public void GetShopItemInfo(int _id, GetItemInfoCallback _callback)
        {
            // Assignment replaces any earlier item-info callback.
            this.getItemCallback = _callback;

            var msg = new MessageShopGetInfo(
                new Message.CallbackSuccess(GetShopItemInfoCallback),null)
            {
                CategoryId = _id
            };
            msg.Send();
        }
        private bool GetShopItemInfoCallback(Message _message)
        {
            MessageShopGetInfo message = _message as MessageShopGetInfo;

            if (this.getItemCallback != null)
            {
                // Only the ShopItems list is passed on, not the whole message.
                this.getItemCallback(message.ShopItems);     
            }

            Debug.Log("MessageShopGetInfo取得！！");
            return true;
        }
        /// <summary>
        /// 課金ポイント購入
        /// </summary>
        public void PurchaseIapPoint(string _name, string _productId, string _price,int _int_price,string _payLoad, PurchaseIapCallback _callback)
        {
            // Assignment replaces any earlier callback of this kind.
            this.purchaseIapCallback = _callback;

            // The developer payload goes out with the request and comes back in the reply.
            var msg = new MessageShopPurchaseIapPoint(
                new Message.CallbackSuccess(PurchaseIapPointCallback),PurchaseIapPointCallbackError)
            {
                ProductName = _name,
                ProductId = _productId,
                Price = _price,
                IntPrice = _int_price,
                DeveloperPayload = _payLoad
            };
            msg.Send();
        }

		private bool PurchaseIapPointCallback(Message _message)
		{
			MessageShopPurchaseIapPoint message = _message as MessageShopPurchaseIapPoint;

			if (this.purchaseIapCallback != null) {
                // The caller receives the reply's IapPoint and DeveloperPayload, not the message
                // itself.
                this.purchaseIapCallback(message.IapPoint,message.DeveloperPayload);      
			}

			Debug.Log("<color=lime>課金ポイント購入成功</color>！！");
			return true;
		}

		/// <summary>
		/// PurchaseFailed shows a retry message that only closes. PurchaseCancel just closes the
		/// open dialog. PurchaseAlready shows the same text, then clears QueryInventryAfter and
		/// reloads the Shop scene. PURCHASE_INFO_ALREADY_REGISTER shows an already-added notice.
		/// Any other status shows a generic error with a retry button. Every path returns true.
		/// </summary>
		private bool PurchaseIapPointCallbackError(Message message, ErrorType error, StatusCode status)
		{
			if (status ==  StatusCode.PurchaseFailed)
			{
				string p_delno = TextDataManager.Change(TextResources.ANDROID_PURCHASE_RETRY_MESSAGE);
				SimpleDialogManager.Instance.PopUp(
					DialogParam.BUTTON_NUM.ONE,
					p_delno,
					() =>
					{
						SimpleDialogManager.Instance.Exit();
					}, null);
			}
            else if (status == StatusCode.PurchaseCancel)
            {
                SimpleDialogManager.Instance.Exit();
            }
            else if (status == StatusCode.PurchaseAlready)
            {
                string p_delno = TextDataManager.Change(TextResources.ANDROID_PURCHASE_RETRY_MESSAGE);
                SimpleDialogManager.Instance.PopUp(
                    DialogParam.BUTTON_NUM.ONE,
                    p_delno,
                    () =>
                    {
                        SimpleDialogManager.Instance.Exit();
                        Singleton<GameStateManager>.Instance.QueryInventryAfter = false;
                        Singleton<GameStateManager>.Instance.GotoScene(GameScene.Shop, true);
                    }, null);
            }
            else if (status == StatusCode.PURCHASE_INFO_ALREADY_REGISTER)
            {
                string p_delno = TextDataManager.Change(TextResources.SHOP_ALREADY_ADD_IAP_POINT);
                SimpleDialogManager.Instance.PopUp(
                    DialogParam.BUTTON_NUM.ONE,
                    p_delno,
                    () =>
                    {
                        SimpleDialogManager.Instance.Exit();
                    }, null);
            }
            else
			{
                string p_delno = TextDataManager.Change(TextResources.SHOP_PURCHASE_ERROR_MESSAGE);            
                SimpleDialogManager.Instance.PopUp(
                    DialogParam.BUTTON_NUM.ONE,
                    p_delno,
                    () =>
                    {
						SimpleDialogManager.Instance.HideWindow(); //別途関数を用意しようかと思ったが面倒なので
                        // Resends the same message object, so a retry repeats the request with the
                        // same fields and handlers; a repeated failure comes back to this method.
                        message.Send();
                    }, null);
                // Relabels the single button as retry, since pressing it resends the request
                // rather than just closing.
                SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT,
                    TextDataManager.Change(DataBase.TextResources.COMMON_BUTTON_RETRY));
            }
            return true;
		}

        /// <summary>
        /// ショップアイテム購入
        /// </summary>
        public void PurchaseShopItem(int _id,int _price, PurchaseItemCallback _callback)
        {
            this.purchaseItemCallback = _callback;

            var msg = new MessageShopPurchaseItem(
                new Message.CallbackSuccess(PurchaseShopItemCallback),PurchaseShopItemCallbackError)
            {
                ShopItemId = _id,
                Price = _price
            };
            msg.Send();
        }

        /// <summary>
        /// Refreshes the cached user, merges the returned item stacks into the local list, then
        /// reports IapPoint to the caller.
        /// </summary>
        private bool PurchaseShopItemCallback(Message _message)
        {
            MessageShopPurchaseItem message = _message as MessageShopPurchaseItem;

            // 最新のユーザ情報へ更新
            GameStateManager.Instance.User.UpdateData(message.User);

            // Each returned stack is copied into every local entry with the same item_id, and
            // added only if none matched. Example: the reply holds items 10 and 20, and locally
            // only 10 exists, so 10 is updated in place and 20 is appended. dataCheck is reset
            // after every returned stack.
            bool dataCheck = true;
            foreach (var data in message.UserItemStacks)
            {
                foreach (var stackData in GameStateManager.Instance.UserItemStacks.Value)
                {
                    if (data.item_id == stackData.item_id)
                    {
                        //ホコリ以外はUserDataItemで管理。
                        stackData.CopyFrom(data);
                        dataCheck = false;
                    }
                }
                if (dataCheck)
                {
                    GameStateManager.Instance.UserItemStacks.Value.Add(data);
                }
                dataCheck = true;
            }

            if (this.purchaseItemCallback != null)
            {
                this.purchaseItemCallback(message.IapPoint);
            }

            Debug.Log("<color=lime>消費アイテム購入</color>！！");
            return true;
        }

        /// <summary>
        /// Returns true for the three statuses shown here and false for any other status.
        /// </summary>
        private bool PurchaseShopItemCallbackError(Message message, ErrorType error, StatusCode status)
        {
	        if (status == StatusCode.WRONG_SHOP_ITEM_PRICE)
			{
		        DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL,
			        TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_PRICECHANGE_SUBJECT),
			        TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_PRICECHANGE_MESSAGE),
			        () =>
			        {
				        DialogManager.Instance.Exit();
			        }, null);
		    }
			else if(status == StatusCode.SHOP_ITEM_NOT_FOUND)
			{
				DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL,
					TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_NOTEXIST_SUBJECT),
					TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_NOTEXIST_MESSAGE),
					() =>
					{
						DialogManager.Instance.Exit();
					}, null);
			}
            else if (status == StatusCode.USER_ITEM_STACK_COUNT_FULL)
		    {
                // Used when the item stack count is full; the dialog only closes.
                SimpleDialogManager.Instance.PopUpUserItemfull(
                    ()=>
		            {
		                SimpleDialogManager.Instance.Exit();
		            });
		    }
		    else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Works like PurchaseShopItem but skips the stack merge; only the user data and IapPoint
        /// are updated.
        /// </summary>
        public void PurchaseShopPlayerCount(int _id, int _price, PurchasePlayerCountCallback _callback)
        {
            this.purchasePlayerCountCallback = _callback;

            var msg = new MessageShopPurchasePlayerCount(
                new Message.CallbackSuccess(PurchaseShopPlayerCountCallback), PurchaseShopPlayerCountCallbackError)
            {
                ShopItemId = _id,
                Price = _price
            };
            msg.Send();
        }
        private bool PurchaseShopPlayerCountCallback(Message _message)
        {
            MessageShopPurchasePlayerCount message = _message as MessageShopPurchasePlayerCount;

            // 最新のユーザ情報へ更新
            GameStateManager.Instance.User.UpdateData(message.User);

            if (this.purchasePlayerCountCallback != null)
            {
                this.purchasePlayerCountCallback(message.IapPoint);
            }

            Debug.Log("<color=lime>消費アイテム購入</color>！！");
            return true;
        }

        /// <summary>
        /// Handles only price-change and not-found statuses and returns false for the rest,
        /// including a full stack.
        /// </summary>
        private bool PurchaseShopPlayerCountCallbackError(Message message, ErrorType error, StatusCode status)
        {
            if (status == StatusCode.WRONG_SHOP_ITEM_PRICE)
            {
                DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL,
                    TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_PRICECHANGE_SUBJECT),
                    TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_PRICECHANGE_MESSAGE),
                    () =>
                    {
                        DialogManager.Instance.Exit();
                    }, null);
            }
            else if (status == StatusCode.SHOP_ITEM_NOT_FOUND)
            {
                DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL,
                    TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_NOTEXIST_SUBJECT),
                    TextDataManager.Change(DataBase.TextResources.SHOP_ERROR_NOTEXIST_MESSAGE),
                    () =>
                    {
                        DialogManager.Instance.Exit();
                    }, null);
            }
            else
            {
                return false;
            }
            return true;
        }

        public void GetPurchaseHistory(HistorySelectType _type, uint _currentPageNumber, PurchaseHistoryCallback _callback)
        {
            Debug.Log("<color=lime>開始: アイテム購入履歴取得（_type = " + _type + ", _page = " + _currentPageNumber + "）</color>");
            this.purchaseHistoryCallback = _callback;

            var msg = new MessageShopGetPurchaseHistory(
                new Message.CallbackSuccess(GetPurchaseHistoryCallback), null);
            // All sends an empty list. Money sends [1, 2], CTPoint sends [1] and TeamPoint sends
            // [2]. Any other value also leaves the list empty.
            msg.PaymentTypes = new List<int>();

            switch (_type)
            {
                case HistorySelectType.All:
                    // all
                    break;
                case HistorySelectType.Money:
                    msg.PaymentTypes.Add(1);
                    msg.PaymentTypes.Add(2);
                    break;
                case HistorySelectType.CTPoint:
                    msg.PaymentTypes.Add(1);
                    break;
                case HistorySelectType.TeamPoint:
                    msg.PaymentTypes.Add(2);
                    break;
                default:
                    break;
            }
            Debug.Log("送信PaymentTypes数 = " + msg.PaymentTypes.Count);
            // The uint page number is cast to int for the request.
            msg.Page = (int)_currentPageNumber;
            msg.Send();
        }

        private bool GetPurchaseHistoryCallback(Message _message)
        {
            MessageShopGetPurchaseHistory message = _message as MessageShopGetPurchaseHistory;

            if (this.purchaseHistoryCallback != null)
            {
                this.purchaseHistoryCallback((uint)message.Cnt, (uint)message.Page, (uint)message.PageCnt, message.UserLogPurchases);
            }

            Debug.Log("<color=lime>完了: アイテム購入履歴取得</color>");
            return true;
        }


        /// <summary>
        /// Follows the same pattern as the other requests, but the success handler is an inline
        /// lambda and there is no error handler.
        /// </summary>
        public void GetIapPointHistory(uint _page, IapHistoryCallback _callback)
        {
            Debug.Log("<color=lime>開始: 課金ポイント購入履歴取得（_page = " + _page + "）</color>");
            this.iapPointHistoryCallback = _callback;

            var msg = new MessageShopGetIapHistory(
                new Message.CallbackSuccess(
                    (Message resultMessage) =>
                    {
                        MessageShopGetIapHistory message = resultMessage as MessageShopGetIapHistory;

                        if (this.iapPointHistoryCallback != null)
                        {
                            this.iapPointHistoryCallback((uint)message.Cnt, (uint)message.Page, (uint)message.PageCnt, message.UserIapPointAdditions);
                        }

                        Debug.Log("<color=lime>完了: 課金ポイント購入履歴取得</color>");
                        return true;
                    }), 
                    null);

            msg.Page = (int)_page;
            msg.Send();
        }
    }
}
