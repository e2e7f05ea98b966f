/*
 * Fills one delivery-box row from either an item record or a player record, and handles the row's
 * receive and transfer buttons. SetupForDeliveryItem or SetupForDeliveryPlayer looks up master
 * data, sets the description and expiry labels, and keeps exactly one of the two records.
 * Assigning ReceiveState then updates the buttons through RefreshReceiveState. The click handlers
 * send the row's DeliveryId to the scene's model and refuse while Model.IsCommunicating is set.
 */
using System;
using UnityEngine;
using RENLEZA.DeliveryBox;

namespace RENLEZA.DeliveryBox {
/// <summary>
/// 受け取りボックスリストアイテム
/// </summary>
[RequireComponent(
  typeof(BoxCollider)
  , typeof(UIDragScrollView))]
public class DeliveryListItem : MonoBehaviour
{
  public DeliveryBoxScene Scene { get; private set; }

  /// <summary>受け取りボックス内識別ID</summary>
  public int DeliveryId {
    // The debug label is written only when it is assigned and active; for example, an id of 12
    // shows as "#12".
    get { return m_deliveryId; }
    set {
      m_deliveryId = value;
      if (m_debugIdLable != null && m_debugIdLable.gameObject.activeSelf)
      { m_debugIdLable.text = string.Format("#{0}", value); }
    }
  }  // DeliveryId

  /// <summary>受け取り状態</summary>
  public ReceiveState ReceiveState {
    get { return m_receiveState; }
    private set {
      // Every assignment reruns RefreshReceiveState, even when the state is unchanged, so the
      // setup methods' assignments are what lay out the buttons.
      m_receiveState = value;
      RefreshReceiveState();
    }
  }  // ReceiveState

  /// <summary>名前</summary>
  public string Name {
    // Name, Description and ExpireText keep no copy of their own: they read and write the label
    // text directly. The labels must therefore be assigned before any setup runs.
    get { return m_nameLabel.text; }
    private set { m_nameLabel.text = value; }
  }  // Name

  /// <summary>説明</summary>
  public string Description {
    get { return m_descLabel.text; }
    private set { m_descLabel.text = value; }
  }  // Description

  /// <summary>受け取り期限の文章</summary>
  public string ExpireText {
    get { return m_expireDateLabel.text; }
    private set { m_expireDateLabel.text = value; }
  }  // ExpireText

  /// <summary>受け取り期限の時間</summary>
  public DateTime ExpireDate { get; private set; }


  [SerializeField, Header("UI"), Tooltip("【必須】受け取りボックスアイテムの名前を表示するラベルを指定します。")]
  UILabel m_nameLabel;

  [SerializeField, Tooltip("【必須】受け取りボックスアイテムの説明を表示するラベルを指定します。")]
  UILabel m_descLabel;

  [SerializeField, Tooltip("【必須】受け取り期限を表示するラベルを指定します。")]
  UILabel m_expireDateLabel;

  [SerializeField, Tooltip("【必須】受け取るボタンを指定します。")]
  UIButton m_acquireButton;

  [SerializeField, Tooltip("移籍ボタンを指定します。")]
  UIButton m_transferButton;

  [SerializeField, Tooltip("デバッグ用。")]
  UILabel m_debugIdLable;

  /// <summary>
  /// Stays -1 until a setup method assigns the record's id.
  /// </summary>
  int m_deliveryId = -1;
  ReceiveState m_receiveState = ReceiveState.Unknown;

  /// <summary>
  /// After either setup, one of these is null and the other holds the record; ToString prints both.
  /// </summary>
  Network.DeliveryBoxItemData m_deliveryItem;
  Network.DeliveryBoxPlayerData m_deliveryPlayer;

  [SerializeField]
  UISprite mPositionSprite;

  [SerializeField]
  UILabel mLevelLabel;


  public override string ToString()
  {
    Type type = GetType();
    // The braces are passed as arguments so they need no escaping in the format string. The result
    // reads like "DeliveryListItem { #12 Name : Description (State) }", followed by the stored
    // record on the next line.
    return string.Format("{0} {1} #{5} {6} : {7} ({8}) {2}\n{3}{4}"
      , type.Name
      , "{"
      , "}"
      , m_deliveryItem
      , m_deliveryPlayer
      , DeliveryId
      , Name
      , Description
      , ReceiveState
      );
  }

  /// <summary>
  /// アイテム単位のセットアップ
  /// </summary>
  public bool SetupForDeliveryItem(DeliveryBoxScene scene, Network.DeliveryBoxItemData item)
  {
    // A null record throws. A record with no master data only logs and returns false, which the
    // adapter treats as a failed entry.
    if (item == null) { throw new ArgumentNullException("item"); }

    var data = DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.Get(item.item_id);
    if (data == null)
    {
      Debug.LogWarning("<color=yellow>該当するアイテムデータが存在しない。（item_id : " + item.item_id + "）</color>");
      return false;
    }
    // ItemWindow is fetched and called without a null check, so the prefab needs that component.
    GetComponent<ItemWindow>().Setup(data);

    Scene = scene;
    DeliveryId = item.user_delivery_box_item_id;  // 識別IDの保存

    // nameStr
    SetupName(DataBase.TextDataManagerBase<DataBase.ItemNames>.Change(item.item_id), item.cnt);
    // dateStr
    SetupDesciption(item.created_at_time, item.reason_id);
    // 受け取り日時
    if (item.IsExpireInfinity()) { SetupReceiptExpireInfinity(); }
    else {  // 通常
      SetupReceiptExpire(item.expires_at_time);
    }
    // 受け取り状態
    ReceiveState = (ReceiveState)(item.state);

    m_deliveryItem = item;
    m_deliveryPlayer = null; // どっちか一方だけ
    return true;
  }

  /// <summary>
  /// 選手単位のセットアップ
  /// </summary>
  public bool SetupForDeliveryPlayer(DeliveryBoxScene scene, Network.DeliveryBoxPlayerData player)
  {
    if (player == null) { throw new ArgumentNullException("player"); }

    var data = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(player.player_id);
    if (data == null)
    {
      Debug.LogWarning("<color=yellow>該当する選手データが存在しない。（player_id : " + player.player_id + "）</color>");
      return false;
    }
    // PlayerWindow is used without a null check as well. Unlike the item path, SetupName is not
    // called here.
    GetComponent<PlayerWindow>().Setup(data);

    // The position icon and the level label are optional and are skipped when not assigned.
    if (mPositionSprite != null)
    {
      mPositionSprite.spriteName = PlayerDataUtility.GetPositionIconName(data.position_id_main);
    }

    if (mLevelLabel != null)
    {
      var rarity = DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(data.rarity_id);
      // Shows the current level against the rarity's max level. For example, level 5 with a max of
      // 60 gives the COMMON_LV text followed by "5 / 60".
      mLevelLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_LV") + player.level.ToString()
                       + " / " + rarity.max_level.ToString();
    }

    Scene = scene;
    DeliveryId = player.user_delivery_box_player_id;  // 識別IDの保存

    // dateStr
    SetupDesciption(player.created_at_time, player.reason_id);
    // 受け取り日時
    if (player.IsExpireInfinity()) { SetupReceiptExpireInfinity(); }
    else {  // 通常
      SetupReceiptExpire(player.expires_at_time);
    }
    // 受け取り状態
    ReceiveState = (ReceiveState)player.state;

    m_deliveryItem = null;
    m_deliveryPlayer = player;
    return true;
  }

  public void OnClickAcquire()
  {
    Debug.Log("<color=gray>受け取る ( " + this + " )</color>");
    if (Scene != null)
    {
      // Only one request at a time: a click during communication is logged and ignored.
      if (Scene.Model.IsCommunicating)
      {
        Debug.LogWarning("<color=yellow>すでに通信中！</color>");
        return;
      }

      // Sends only this row's id, as a one-element array.
      Scene.Model.AcquireItems(new int[] { DeliveryId });
    }
  }

  public void OnClickTransfer()
  {
    Debug.Log("<color=gray>移籍 ( " + this + " )</color>");
    if (Scene != null)
    {
      if (Scene.Model.IsCommunicating)
      {
        Debug.LogWarning("<color=yellow>すでに通信中！</color>");
        return;
      }

      var dialog = SimpleDialogManager.Instance;

      // Whether the player can be transferred is judged from master data, while the price is
      // calculated from the delivery record itself.
      var data = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(m_deliveryPlayer.player_id);
      var can_transfer = PlayerDataUtility.CanTransfer(data);
      if (!can_transfer)
      {
        // 移籍できない
        dialog.PopUp(
          DialogParam.BUTTON_NUM.ONE
          , DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_NOT_SALE")
          , delegate { dialog.Exit(); }
          , null
        );
      }
      else
      {
        // 移籍できる
        var price = PlayerDataUtility.CalculateTransferPrice(m_deliveryPlayer);  // 金額計算
        var description = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_SALE_CHECK_ONE")
          , price
        );
        // The confirm delegate reads DeliveryId when it is pressed, not when the dialog opens.
        dialog.PopUp(
          DialogParam.BUTTON_NUM.TWO
          , description
          , delegate {
            Debug.Log("<color=gray>移籍する ( " + this + " )</color>");
            Scene.Model.TransferItems(new int[] { DeliveryId });
            dialog.Exit();
          }
          , delegate {
            Debug.Log("<color=gray>移籍しない ( " + this + " )</color>");
            dialog.Exit();
          }
        );
      }
    }
  }

  void SetupName(string name, int count = -1)
  {
    // A count of 0 or more is appended, so a count of 3 gives "name x3"; the default of -1 shows
    // the bare name.
    Name = 0 <= count
      ? string.Format("{0} x{1:d}", name, count)
      : name;
  }

  void SetupDesciption(DateTime date, int reasonId)
  {
    string dateStr = null;
    // The date pattern comes from text resources. A malformed pattern throws FormatException, and
    // the catch falls back to the short date pattern "d".
    string format = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_DATE_INDICATION");

    try {
      dateStr = date.ToString(format);
    }
    catch (FormatException fe)
    {
      Debug.LogWarning(string.Format(
        "<color=yellow>受け取り日時のフォーマットエラー（format: '{0}'; date: {1};）\n{2}</color>"
        , format
        , date
        , fe
      ));
      dateStr = date.ToString("d");
    }

    string reason = DataBase.TextDataManagerBase<DataBase.DeliveryBoxReasons>.Change(reasonId);

    // The result is "<date> / <reason text>", with the reason text looked up by reasonId.
    Description = string.Format("{0} / {1}"
      , dateStr
      , reason
    );
  }  // SetupDescription()

  void SetupReceiptExpire(DateTime expireDate)
  {
    ExpireDate = expireDate;
    // A span of up to 24 hours is shown in whole hours, clamped at zero so an expired entry shows
    // 0. Longer spans are shown in whole days, truncated: 5.7 hours gives 5, and 50 hours gives 2
    // days.
    TimeSpan span = expireDate.GetSpanFromNowTo();
    string format = null;
    string remainsStr = null;
    try {
      if (span.TotalHours <= 24d)
      {
        int remainsHours = (int)Math.Max(0d, span.TotalHours);
        format = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_COUNT_HOURS");
        remainsStr = string.Format(format, remainsHours);
      }
      else
      {
        format = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_COUNT_DAYS");
        remainsStr = string.Format(format, (int)span.TotalDays);
      }
    } catch (FormatException fe)
    {
      Debug.LogWarning(string.Format(
        "<color=yellow>受け取り期限のフォーマットエラー（format: '{0}'; date: {1};）\n{2}</color>"
        , format
        , expireDate
        , fe
      ));
      // A bad format string from resources shows a placeholder instead of failing the row.
      remainsStr = "????";
    }

    string receiptExpire = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_RECEIPT_TERM");

    ExpireText = string.Format("{0} {1}"
      , receiptExpire
      , remainsStr
    );
  }  // SetupReceiptExpire()

  void SetupReceiptExpireInfinity()
  {
    string receiptExpire = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_RECEIPT_TERM");
    ExpireText = string.Format("{0} {1}",
      receiptExpire,
      DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_NO_DATA")
    );

    // Entries with no expiry store UnixEpochDateTime in ExpireDate instead of a real deadline.
    ExpireDate = Utility.UnixEpochDateTime;
  }  // SetupReceiptExpireInfinity()


  void RefreshReceiveState()
  {
    // A received row gets a disabled acquire button, a hidden transfer button and a hidden expiry
    // label. Any other state makes all three active.
    bool received = ReceiveState == ReceiveState.Received;

    // The acquire button needs a UILabel child, because buttonLabel is used without a null check.
    UILabel buttonLabel = m_acquireButton.GetComponentInChildren<UILabel>();
    Debug.Log("Acquire Button: '" + m_acquireButton + "'\nButton Label: '" + buttonLabel + "'");
    string text = string.Empty;

    m_acquireButton.isEnabled = !received;
    if (m_transferButton != null)
    {
      m_transferButton.gameObject.SetActive(!received);
    }

    if (received)
    {
      text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_FINISHING_RECEIPT");
    }
    else
    {
      text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_RECEIVES");
    }

    buttonLabel.text = text;
    m_expireDateLabel.gameObject.SetActive(!received);
  }  // RefreshReceiveState()
}  // DeliveryListItem
}  // namespace RENLEZA.DeliveryBox
