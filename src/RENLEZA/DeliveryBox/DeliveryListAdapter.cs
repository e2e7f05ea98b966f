/*
 * Turns delivery-box item and player records into list entries and builds their UI objects.
 * AddDeliveryItem and AddDeliveryPlayer wrap a record in a ListItem and hand it to the base
 * ListAdapter. CreateListContent later instantiates the matching prefab, fills it through
 * DeliveryListItem and places it under the given content object. An entry whose setup fails is
 * logged and destroyed, and nothing is added for it.
 */
using UnityEngine;
using RENLEZA.DeliveryBox;

namespace RENLEZA.DeliveryBox {
/// <summary>
/// 受け取りボックスリストアダプター
/// </summary>
public sealed class DeliveryListAdapter : ListAdapter<DeliveryListAdapter.ListItem>
{
  /// <summary>
  /// One list entry. tabType picks which prefab and which record are used, and only the matching
  /// field (boxItem or boxPlayer) is filled.
  /// </summary>
  public class ListItem
  {
    public TabType tabType;
    public int deliveryId = 0;
    public Network.DeliveryBoxItemData boxItem;
    public Network.DeliveryBoxPlayerData boxPlayer;
  }  // ListItem

  [SerializeField, Header("★パラメータ"), Tooltip("【必須】")]
  DeliveryBoxScene m_scene;

  [SerializeField, Tooltip("【必須】表示項目が何も無い時に表示するラベルを指定します。")]
  UILabel m_noItemsLabel;


  [SerializeField, Header("★ プレハブ"), Tooltip("【必須】受け取りボックス内アイテムを表示するUIのプレハブを指定します。")]
  GameObject m_listItemPrefab;

  [SerializeField, Tooltip("【必須】受け取りボックス内選手を表示するUIのプレハブを指定します。")]
  GameObject m_listPlayerPrefab;


  public bool AddDeliveryItem(Network.DeliveryBoxItemData boxItem)
  {
    return AddListItem(new ListItem()
    {
      deliveryId = boxItem.user_delivery_box_item_id
      , boxItem = boxItem
    });
  }

  public bool AddDeliveryPlayer(Network.DeliveryBoxPlayerData boxPlayer)
  {
    return AddListItem(new ListItem()
    {
      tabType = TabType.Players
      , deliveryId = boxPlayer.user_delivery_box_player_id
      , boxPlayer = boxPlayer
    });
  }

  public override GameObject CreateListContent(GameObject content, ListItem item)
  {
    GameObject obj = null;
    // A tabType that matches neither case leaves obj null, so nothing is created for that entry.
    switch (item.tabType)
    {
      case TabType.Items:
        obj = CreateDeliveryItemObject(item.boxItem);
        break;
      case TabType.Players:
        obj = CreateDeliveryPlayerObject(item.boxPlayer);
        break;
    }  // switch

    if (obj == null) { return null; }

    // Assigning transform.parent keeps the world transform, so the local position and scale are
    // reset afterwards. This puts the object at the content origin at its prefab size.
    obj.transform.parent = content.transform;
    obj.transform.localPosition = Vector3.zero;
    obj.transform.localScale = Vector3.one;

    return obj;
  }

  GameObject CreateDeliveryItemObject(Network.DeliveryBoxItemData item)
  {
    GameObject obj = Instantiate(m_listItemPrefab) as GameObject;
    obj.SetActive(true);  // ここでアクティブにしておかないと Awake から Start の間で値が更新できない

    var dli = obj.GetComponent<DeliveryListItem>();
    // Setup fails when the prefab has no DeliveryListItem or when the item's master data is
    // missing. The half-built object is then destroyed and null is returned.
    if (dli != null && dli.SetupForDeliveryItem(m_scene, item)) { return obj; }

    Debug.LogError("<color=red>アイテム項目の作成に失敗 (" + item + ")\n項目には DeliveryListItem が必要です！</color>");
    Destroy(obj);
    return null;
  }

  GameObject CreateDeliveryPlayerObject(Network.DeliveryBoxPlayerData player)
  {
    GameObject obj = Instantiate(m_listPlayerPrefab) as GameObject;

    var dli = obj.GetComponent<DeliveryListItem>();
    if (dli != null && dli.SetupForDeliveryPlayer(m_scene, player)) { return obj; }

    Debug.LogError("<color=red>選手項目の作成に失敗 (" + player + ")\n項目には DeliveryListItem が必要です！</color>");
    Destroy(obj);
    return null;
  }

  /// <summary>
  /// The label text is replaced only when showing; hiding the label keeps its last text.
  /// </summary>
  public void SetNoItemsLabel(bool show, string text = "")
  {
    Debug.Log("<color=gray>無アイテムラベルの設定: " + show + ", '" + text + "'</color>");
    m_noItemsLabel.gameObject.SetActive(show);
    if(show) { m_noItemsLabel.text = text; }
  }
}  // DeliveryListAdapter
}  // namespace RENLEZA.DeliveryBox
