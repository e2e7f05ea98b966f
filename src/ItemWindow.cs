/*
 * Shows one item's name, summary, description, icon, possession count and expiry on optional
 * widgets; each property checks its widget, so setters do nothing and getters return null or 0
 * when it is unassigned. The Setup overloads map each data source (master record or id, item list
 * response, delivery box, shop list, shop history) onto these same properties. Icons come from
 * asset bundles through a loader added in Awake, so Setup must not run before Awake. A downloaded
 * icon is applied only if no newer icon was requested in the meantime.
 */
using UnityEngine;
using System.IO;
using DataBase;

public class ItemWindow : MonoBehaviour
{
    [SerializeField, Header("アイテム名"), Tooltip("アイテム名を表示するラベルを指定します。")]
    UILabel m_itemNameLabel = null;
    public UILabel ItemNameLabel { get { return m_itemNameLabel; } set { m_itemNameLabel = value; } }
    /// <summary>
    /// The Enabled flags are just null checks on the assigned widget, and every text property below
    /// follows this pattern.
    /// </summary>
    public bool ItemNameEnabled { get { return ItemNameLabel != null; } }
    public string ItemName {
        get { return ItemNameEnabled ? ItemNameLabel.text : null; }
        set {
            if (ItemNameEnabled)
            {
                ItemNameLabel.text = value;
            }
        }
    }

    [SerializeField, Header("アイテムの簡潔な説明"), Tooltip("")]
    UILabel m_itemSummaryLabel = null;
    public UILabel ItemSummaryLabel { get { return m_itemSummaryLabel; } set { m_itemSummaryLabel = value; } }
    public bool ItemSummaryEnabled { get { return ItemSummaryLabel != null; } }
    public string ItemSummary {
        get { return ItemSummaryEnabled ? ItemSummaryLabel.text : null; }
        set {
            if (ItemSummaryEnabled)
            {
                ItemSummaryLabel.text = value;
            }
        }
    }


    [SerializeField, Header("アイテムの説明"), Tooltip("アイテムの説明を表示するラベルを指定します。")]
    UILabel m_itemDescriptionLabel = null;
    public UILabel ItemDescriptionLabel { get { return m_itemDescriptionLabel; } set { m_itemDescriptionLabel = value; } }
    public bool ItemDescriptionEnabled { get { return ItemDescriptionLabel != null; } }
    public string ItemDescription {
        get { return ItemDescriptionEnabled ? ItemDescriptionLabel.text : null; }
        set {
            if (ItemDescriptionEnabled)
            {
                ItemDescriptionLabel.text = value;
            }
        }
    }

    [SerializeField, Header("アイテムのアイコン"), Tooltip("アイテムのアイコンを表示するスプライトを指定します。")]
    UITexture m_iconSprite = null;
    public UITexture IconSprite { get { return m_iconSprite; } set { m_iconSprite = value; } }
    public bool IconEnabled { get { return IconSprite != null; } }
    public string IconName
    {
        // Returns the name of the texture currently shown, which comes from the bundle's icon.png
        // rather than the string that was last set.
        get { return IconEnabled ? IconSprite.mainTexture.name : null; }
        set { SetupIcon(value); }
    }

    void SetupIcon(string iconName)
    {
        if (IconEnabled)
        {
            // The bundle path is the item icon folder joined with iconName, and it is stored as
            // the latest request before any loading starts.
            string icon_path = Path.Combine("2DAssets/Item", iconName);
            m_requestedIconPath = icon_path;
            // A bundle that is already stored locally is loaded with LocalLoad and assigned
            // straight away; otherwise a download coroutine runs on this component.
            if (assetBundleLoader.CheckFile(icon_path))
            {
                // ローカルに保存している場合
                assetBundleLoader.LocalLoad(icon_path, bundle =>
                {
                    // テクスチャだけ取ってきて
                    Texture texture = bundle.Load("icon.png") as Texture;
                    IconSprite.mainTexture = texture;
                    // Unload(false) releases the bundle but leaves the texture that was taken from
                    // it in place for the widget.
                    bundle.Unload(false);
                });
            } else
            {
                // ローカルに保存していない場合
                StartCoroutine(assetBundleLoader.Load(icon_path, bundle => {
                    // テクスチャだけ取ってきて
                    Texture texture = bundle.Load("icon.png") as Texture;
                    // The download can finish after a later SetupIcon call; if A is requested,
                    // then B, and A arrives last, A's path no longer matches and it is ignored.
                    if (icon_path == m_requestedIconPath)
                    {
                        IconSprite.mainTexture = texture;
                    }
                    bundle.Unload(false);
                }));
            }
        }
    }

    /// <summary>
    /// Created in Awake as a component on this same GameObject.
    /// </summary>
    private AssetBundleLoader assetBundleLoader;

    private string m_requestedIconPath;

    //　所持数
    [SerializeField, Tooltip("アイテムの所持数を表示するラベルの設定ができます。")]
    ParameterIntLabel m_havingCount = null;
    public ParameterIntLabel Posession { get { return m_havingCount; } set { m_havingCount = value; } }
    /// <summary>
    /// Both the ParameterIntLabel and its Label must be assigned; if either is missing, the count
    /// is neither read nor written.
    /// </summary>
    public bool PosessionCountEnabled { get { return Posession != null && Posession.Label != null; } }
    public int PosessionCount
    {
        get { return PosessionCountEnabled ? Posession.Value : 0; }
        set
        {
            if (PosessionCountEnabled)
            {
                // A negative count marks the value as unknown and stores 0; the master-data and
                // shop-history overloads pass -1 to get this state.
                if (value < 0)
                {
                    Posession.IsUnknown = true;
                    Posession.Value = 0;
                } else
                {
                    Posession.IsUnknown = false;
                    Posession.Value = value;
                }
            }
        }
    }

    /// <summary>
    /// Label for the remaining validity period, which SetupExpireDate writes.
    /// </summary>
    [SerializeField, Tooltip("アイテムのアイコンを表示するスプライトを指定します。")]
    UILabel m_expireLabel = null;
    public string ItemExpire
    {
        get { return ItemExpireEnabled ? m_expireLabel.text : null; }
        set { if (ItemExpireEnabled) { m_expireLabel.text = value; } }
    }
    public bool ItemExpireEnabled
    {
        get { return m_expireLabel != null; }
    }

    // 期間アイテムの残り有効時間をセット
    void SetupExpireDate(int unixTimeStampExpireAt)
    {
        // 0 means the item does not expire and clears the label; any other value is read as a Unix
        // timestamp, converted to a DateTime and formatted as remaining time.
        ItemExpire = unixTimeStampExpireAt != 0 ? ItemUtility.GetTimeLimitText(Utility.ToDateTime(unixTimeStampExpireAt)) : string.Empty;
    }

    public void Setup(int itemId)
    {
        // If the id is not found, nothing is changed and the window keeps its previous contents.
        ItemData data = ManagerBase<Items, ItemData>.Get(itemId);
        
        if (data != null)
        {
            Setup(data);
        }
    }

    public void Setup(ItemData item)
    {
        // All three texts are looked up in the item text tables by item_id.
        ItemName = TextDataManagerBase<ItemNames>.Change(item.item_id);
        ItemSummary = TextDataManagerBase<ItemSummaries>.Change(item.item_id);
        ItemDescription = TextDataManagerBase<ItemDescriptions>.Change(item.item_id);

        PosessionCount = -1;
        IconName = item.icon;
        SetupExpireDate(0);
    }

    // アイテム一覧APIのレスポンス
    public void Setup(Network.ItemData item)
    {
        ItemName = TextDataManagerBase<ItemNames>.Change(item.item_id);
        ItemSummary = TextDataManagerBase<ItemSummaries>.Change(item.item_id);
        ItemDescription = TextDataManagerBase<ItemDescriptions>.Change(item.item_id);

        PosessionCount = item.cnt;
        IconName = item.icon;
        SetupExpireDate(item.expires_at);
    }

    //　アイテム受取一覧APIより
    public void Setup(Network.DeliveryBoxItemData item)
    {
        ItemName = TextDataManagerBase<ItemNames>.Change(item.item_id);
        ItemSummary = TextDataManagerBase<ItemSummaries>.Change(item.item_id);
        ItemDescription = TextDataManagerBase<ItemDescriptions>.Change(item.item_id);

        PosessionCount = item.cnt;
        IconName = item.icon;
        SetupExpireDate(item.expires_at);
    }

    // ショップの商品一覧
    public void Setup(Shop.ItemListData shopItem)
    {
        // Shop list entries carry their texts directly, so no table lookup is done here.
        ItemName = shopItem.name;
        ItemSummary = shopItem.summary;
        ItemDescription = shopItem.description;

        PosessionCount = shopItem.possessionNum;
        IconName = shopItem.icon_id;
        SetupExpireDate(0);
    }

    // ショップの購入履歴
    public void Setup(Shop.HistoryData history)
    {
        // History entries use the shop item text tables, keyed by shop_item_id rather than
        // item_id.
        ItemName = TextDataManagerBase<ShopItemNames>.Change(history.shop_item_id);
        ItemSummary = TextDataManagerBase<ShopItemSummaries>.Change(history.shop_item_id);
        ItemDescription = TextDataManagerBase<ShopItemDescriptions>.Change(history.shop_item_id);

        PosessionCount = -1;
        IconName = history.icon;
        SetupExpireDate(0);
    }

    void Awake()
    {
        assetBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
    }
}
