/*
 * A pair of extensions stores a friendship state in OpponentUserData's rank field by casting to
 * and from int. FriendlyProposePopup shows another user's team logo, name, last login and level,
 * and sends a friend proposal when OK is pressed. Setup must run first, because it stores the
 * target user id and the caller's callback, which OK, Cancel and both network callbacks use. On
 * success a dialog confirms the request. On a known error a dialog shows status-specific text, and
 * closing either dialog runs the caller's callback.
 */
using UnityEngine;
using System;

using Network;
using DataBase;
using RENLEZA.UserMatch;

namespace RENLEZA
{
    namespace UserMatch
    {
        public static class Extensions
        {
            /// <summary>
            /// Overwrites whatever rank held with the state's integer value. GetFriendshipStatus
            /// casts it back, so the two methods only agree when rank was last written here.
            /// </summary>
            public static void SetFriendshipStatus(this OpponentUserData opponentUser, FriendshipState status)
            {
                opponentUser.rank = (int)status;
            }

            public static FriendshipState GetFriendshipStatus(this OpponentUserData opponentUser)
            {
                return (FriendshipState)opponentUser.rank;
            }
        }

        public class FriendlyProposePopup : MonoBehaviour
        {
            /// <summary>
            /// チームロゴ用
            /// </summary>
            [SerializeField]
            [Header("チームロゴ用")]
            private UISprite LogoSprite;
            /// <summary>
            /// ユーザー名
            /// </summary>
            [SerializeField]
            [Header("ユーザー名")]
            private UILabel UserName;
            /// <summary>
            /// 最終ログイン
            /// </summary>
            [SerializeField]
            [Header("最終ログイン")]
            private UILabel LastLoginLabel;
            /// <summary>
            /// ユーザーのレベル
            /// </summary>
            [SerializeField]
            [Header("ユーザーのレベル")]
            private UILabel UserLevel;
            /// <summary>
            /// OKボタン
            /// </summary>
            [SerializeField]
            [Header("OKボタン")]
            private TweenButtonCustom OkButton;
            /// <summary>
            /// Cancelボタン
            /// </summary>
            [SerializeField]
            [Header("Cancelボタン")]
            private TweenButtonCustom CancelButton;

            /// <summary>
            /// Target of the proposal that OnOk sends; it stays 0 until Setup assigns it.
            /// </summary>
            private int m_otherUserId = 0;
            /// <summary>
            /// Caller's callback, run on cancel and after the success or error dialog is closed. It
            /// is invoked without a null check, so Setup must assign it before any of those paths
            /// run.
            /// </summary>
            private Action m_action = null;

            /// <summary>
            /// Reflects and sets the popup object's own active flag, not whether its parents are
            /// active.
            /// </summary>
            public bool Active
            {
                get
                {
                    return this.gameObject.activeSelf;
                }
                set
                {
                    this.gameObject.SetActive(value);
                }
            }

            public void Setup(OtherUserData in_otherData, System.Action in_action)
            {
                LogoSprite.spriteName = OriginalTeams.Get(in_otherData.original_team_id).team_logo_id;

                UserName.text = in_otherData.nickname;
                m_otherUserId = in_otherData.user_id;
                // Joins a localized prefix with GetDrawDateTime's relative-time text, such as a
                // day count or the under-one-hour message.
                LastLoginLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_LAST_LOGIN") + GetDrawDateTime(in_otherData.logged_in_at_time);
                UserLevel.text = TextDataManagerBase<TextResources>.Change("COMMON_LV") + in_otherData.level;
                m_action = in_action;
                // OK leads to OnOk. The Cancel lambda reads m_action when pressed, so it runs
                // whichever callback was stored most recently.
                EventDelegate.Add(OkButton.onFinish, OnOk);
                EventDelegate.Add(CancelButton.onFinish, ()=> {
                    m_action();
                    });

            }

            public void OnOk()
            {
                // The message holds both callbacks, and the network layer calls the success or the
                // error one depending on the outcome.
                var messageObj = new Network.MessageFriendPropose(CallbackMessageFriendPropose, CallbackMessageFriendProposeError);
                messageObj.TargetUserId = m_otherUserId;
                messageObj.Send();

                // Hides the popup as soon as the request is sent; the callbacks show the result
                // dialog afterwards.
                Active = false;
            }

            /// <summary>
            /// Same effect as the Cancel lambda registered in Setup.
            /// </summary>
            public void OnCancel()
            {
                m_action();
            }

            /// <summary>
            /// Shows the confirmation only when the response is a MessageFriendPropose, and returns
            /// true in every case. The dialog's button closes the dialog first and then runs
            /// m_action.
            /// </summary>
            public bool CallbackMessageFriendPropose(Network.Message in_msg)
            {
                if(in_msg != null)
                {
                    var rtn = in_msg as Network.MessageFriendPropose;
                    if(rtn != null)
                    {
                            SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
                                TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_COMMUNICATION_INVITE_RESULT_MESSAGE", "フレンド申請しました。 No TextResoource"),
                                () =>
                                {
                                    SimpleDialogManager.Instance.Exit();
                                    m_action();
                                });
                   }
                }

                return true;
            }

            /// <summary>
            /// Returns true and shows a dialog only when a message exists and MessageErrorCheck
            /// yields non-empty text. Otherwise it shows nothing and returns false.
            /// </summary>
            public bool CallbackMessageFriendProposeError(Network.Message in_msg, ErrorType in_eType, StatusCode in_status)
            {

                if(in_msg != null)
                {
                    var errorMessage = MessageErrorCheck(in_status);
                    if(!string.IsNullOrEmpty(errorMessage))
                    {
                        SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE,
                                                       errorMessage,
                                                       () =>
                                                       {
                                                           SimpleDialogManager.Instance.Exit();
                                                           m_action();
                                                       });
                        return true;
                    }
                }

                return false;
            }


            /// <summary>
            /// ステータスコードに合わせたメッセージ出力
            /// </summary>
            /// <param name="in_statusCode"></param>
            /// <returns></returns>
            private string MessageErrorCheck(StatusCode in_statusCode)
            {
                // Several codes share text: both not-found codes give the unknown-user message,
                // and both own-limit codes give the player-limit message.
                switch (in_statusCode)
                {

                    case StatusCode.FRIENDSHIP_NOT_FOUND:       //フレンド関係がみつからない
                    case StatusCode.USER_NOT_FOUND: return TextDataManagerBase<TextResources>.Change("FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN");       //ユーザーが見つからない

                    case StatusCode.FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED: //申請できる人数を超えた
                    case StatusCode.FRIENDSHIP_PROPOSING_COUNT_MAX_EXCEEDED: return TextDataManagerBase<TextResources>.Change("FRIEND_MAX_MESSAGE_PLAYER");

                    case StatusCode.TARGET_FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED: return TextDataManagerBase<TextResources>.Change("FRIEND_MAX_MESSAGE_GUEST");    //相手のフレンドがいっぱい

                    case StatusCode.TARGET_FRIENDSHIP_PROPOSED_COUNT_MAX_EXCEEDED:
                        return TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_CONNECTION_MAX_MESSAGE_ASSENT", "相手の承認待ちリストがいっぱいです No TextResoource");       //相手の承認待ちが最大 もう申請できない

                    case StatusCode.FRIENDSHIP_ALREADY_PROPOSING:
                        return TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_CONNECTION_EXECUTED_MESSAGE_INVITE", "既に申請済みです No TextResoource");        //相手はまだ承認待ち

                    case StatusCode.FRIENDSHIP_ALREADY_PROPOSED:
                        return TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_CONNECTION_EXECUTED_MESSAGE_WAIT", "承認待ちリストに入っています No TextResoource");

                    case StatusCode.FRIENDSHIP_ALREADY_ACCEPTED:
                        return TextRecouceCheckKey.CheckTextResourcesKey("FRIEND_CONNECTION_EXECUTED_MESSAGE_FRIEND", "既にフレンドです No TextResoource");      //もうフレンドです

                    case StatusCode.FRIENDSHIP_NOT_PROPOSING:
                        return TextRecouceCheckKey.CheckTextResourcesKey(string.Empty, "申請されていません No TextResoource");       //フレンド申請されていない

                    // Unlisted codes give an empty string, which makes the error callback skip its
                    // dialog and return false.
                    default: return string.Empty;
                }
            }

            /// <summary>
            /// 最終ログイン時間
            /// </summary>
            /// <param name="in_dateTime"></param>
            /// <returns></returns>
            private string GetDrawDateTime(DateTime in_dateTime)
            {
                // Converts both times to local time before subtracting. ToLocalTime treats a value
                // of unspecified kind as UTC.
                var localDateTime = DateTime.Now.ToLocalTime();
                var toDateTime = in_dateTime.ToLocalTime();
                TimeSpan timeSpan = localDateTime - toDateTime;

                // Days is checked first, so hours are shown only for spans under a day; for
                // example, 2 days 5 hours gives a count of 2.
                if(timeSpan.Days > 0)
                {
                    return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_DAY", "{0}日前/", timeSpan.Days);
                }
                // Hours is the 0–23 component of the span, so the upper bound always holds here;
                // for example, 5 hours 40 minutes gives 5.
                if(timeSpan.Hours > 0 && timeSpan.Hours < 24)
                {
                    return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_HOURS", "{0}時間前/", timeSpan.Hours);
                }
                // Reached for spans under one hour, such as 40 minutes. A login time in the future
                // gives a negative span and also lands here.
                if (timeSpan.Hours <= 0)
                {
                    return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_MINUTE", "１時間未満前/");
                }
               
                return string.Empty;
            }
        }
    }
}
