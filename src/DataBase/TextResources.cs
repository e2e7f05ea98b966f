/*
 * Localized text tables. TextData.MakeData turns one CSV row into an id plus a label for each
 * region column, taking region names from header row 0. TextDataManagerBase gives each text
 * manager static Change lookups that fall back to returning the id. TextResources is the general
 * table, keyed by its "text" column, with named keys and a paragraph splitter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Collections;

namespace DataBase
{
    [System.Serializable]
    public class TextData : DataBasis
    {
        public readonly string idnt;
        /// <summary>
        /// Maps each region to its label. The constructor stores the caller's dictionary itself,
        /// not a copy.
        /// </summary>
        public readonly Dictionary<Region, string> labels;

        /// <summary>
        /// This constructor is public, unlike the record classes, because MakeData builds TextData
        /// directly instead of going through SetupData.
        /// </summary>
        public TextData(string idnt, Dictionary<Region, string> labels)
        {
            this.idnt = idnt;
            this.labels = labels;
        }

        protected TextData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }

        /// <summary>
        /// Produces TypeName&lt;idnt=ID,Region=label,...&gt; with one pair per entry in labels, in
        /// dictionary enumeration order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetType().Name);
            sb.Append("<idnt="+idnt);
            foreach (KeyValuePair<Region, string> kvp in labels)
            {
                sb.Append(","+kvp.Key+"="+kvp.Value);
            }
            sb.Append(">");
            return sb.ToString();
        }

        public static void MakeData(string key, string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
        {
            // The key column's index must be a boxed int. A missing key yields null, and unboxing
            // null throws.
            int idntColumn = (int)columnDic[key];
            idnt = csv[line, idntColumn];
            Dictionary<Region, string> labels = new Dictionary<Region, string>();

            // Each column from RegionStartColumn to the last is tried as a region. Row 0 holds the
            // header names, and row line holds this entry's text.
            for (int column = DataDefine.RegionStartColumn; column < csv.GetLength(1); ++column)
            {
                try
                {
                    // Enum.Parse is case-sensitive. A header that is not a Region name throws, and
                    // the empty catch skips that column. A repeated region header makes Add throw,
                    // so the first column wins. For example, with headers at columns 2 to 4, if
                    // column 3 does not parse, only columns 2 and 4 become labels.
                    Region region = (Region)System.Enum.Parse(typeof(Region), csv[0, column]);
                    labels.Add(region, csv[line, column]);
                }
                catch { }
            }

            data = new TextData(idnt, labels);
        }

        public bool IsValid
        {
            get
            {
                // Returns true only if every value that Region defines has a label. Labels for
                // extra regions cannot exist, since only parsed Region values are added.
                foreach (Region region in System.Enum.GetValues(typeof(Region)))
                {
                    if (!labels.ContainsKey(region))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    public class TextResources : TextDataManagerBase<TextResources>
    {
        public TextResources() : base("text_resources", 1) {}

        /// <summary>
        /// Keys of this table that the code names as constants; each value is the key itself, so
        /// Change(TextResources.COMMON_LV) is Change("COMMON_LV").
        /// </summary>
        public const string ANDROID_PURCHASE_RETRY_MESSAGE = "ANDROID_PURCHASE_RETRY_MESSAGE";
        public const string BREAKTHROUGH_TITLE = "BREAKTHROUGH_TITLE";
        public const string COMMON_BUTTON_BACK = "COMMON_BUTTON_BACK";
        public const string COMMON_BUTTON_MIGRATE = "COMMON_BUTTON_MIGRATE";
        public const string COMMON_BUTTON_RETRY = "COMMON_BUTTON_RETRY";
        public const string COMMON_BUTTON_YES = "COMMON_BUTTON_YES";
        public const string COMMON_CHAMPIONSHIP = "COMMON_CHAMPIONSHIP";
        public const string COMMON_COUNT_PLUS = "COMMON_COUNT_PLUS";
        public const string COMMON_DRAFT = "COMMON_DRAFT";
        public const string COMMON_FRIENDLY_MATCH = "COMMON_FRIENDLY_MATCH";
        public const string COMMON_GAME_COST = "COMMON_GAME_COST";
        public const string COMMON_LAST_LOGIN = "COMMON_LAST_LOGIN";
        public const string COMMON_LV = "COMMON_LV";
        public const string COMMON_PLAYERS_FULL_MOMENT = "COMMON_PLAYERS_FULL_MOMENT";
        public const string COMMON_POSSESSION_NUMBER = "COMMON_POSSESSION_NUMBER";
        public const string COMMON_QUEST = "COMMON_QUEST";
        public const string COMMON_TRAINING_AUTO = "COMMON_TRAINING_AUTO";
        public const string COMMON_TRAINING_COST = "COMMON_TRAINING_COST";
        public const string COMMON_UNFRIENDLY_MATCH = "COMMON_UNFRIENDLY_MATCH";
        public const string FRIENDY_MATCH_POINT_LABEL = "FRIENDY_MATCH_POINT_LABEL";
        public const string ITEM_ERROR_MESSAGE_MATCH_PT_MAX = "ITEM_ERROR_MESSAGE_MATCH_PT_MAX";
        public const string ITEM_ERROR_MESSAGE_PARAMETER_MAX = "ITEM_ERROR_MESSAGE_PARAMETER_MAX";
        public const string ITEM_ERROR_MESSAGE_TRAINING_PT_MAX = "ITEM_ERROR_MESSAGE_TRAINING_PT_MAX";
        public const string ITEM_RECOMMEND_MESSAGE = "ITEM_RECOMMEND_MESSAGE";
        public const string ITEM_USE_RESULT_MESSAGE = "ITEM_USE_RESULT_MESSAGE";
        public const string SHOP_ALREADY_ADD_IAP_POINT = "SHOP_ALREADY_ADD_IAP_POINT";
        public const string SHOP_ERROR_NOTEXIST_MESSAGE = "SHOP_ERROR_NOTEXIST_MESSAGE";
        public const string SHOP_ERROR_NOTEXIST_SUBJECT = "SHOP_ERROR_NOTEXIST_SUBJECT";
        public const string SHOP_ERROR_PRICECHANGE_MESSAGE = "SHOP_ERROR_PRICECHANGE_MESSAGE";
        public const string SHOP_ERROR_PRICECHANGE_SUBJECT = "SHOP_ERROR_PRICECHANGE_SUBJECT";
        public const string SHOP_PURCHASE_ERROR_MESSAGE = "SHOP_PURCHASE_ERROR_MESSAGE";
        public const string SPECIAL_MATCH_TITLE = "SPECIAL_MATCH_TITLE";
        public const string UNFRIENDLYMATCH_RECOVERY = "UNFRIENDLYMATCH_RECOVERY";
        /// <summary>
        /// The id for each row comes from the column named "text".
        /// </summary>
        protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data) { TextData.MakeData("text", csv, line, columnDic, out idnt, out data); }

        /// <summary>
        /// 段落区切り文字での分割
        /// </summary>
        /// <returns>The paragraph.</returns>
        /// <param name="text">Text.</param>
        public static string[] SplitParagraph(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // The separator is the two-character string ">!". StringSplitOptions.None keeps empty
            // pieces, so "a>!b>!" gives ["a", "b", ""], and text without the separator gives a
            // one-element array.
            string[] separator = {">!" };
            return text.Split(separator, System.StringSplitOptions.None);
        }
    }

    /// <summary>
    /// The static members below call AllData, ContainsId and Get unqualified. They resolve through
    /// ManagerBase&lt;TTextDataManager, TextData&gt;, the base of the concrete manager, so each
    /// text manager looks up its own table.
    /// </summary>
    public abstract class TextDataManagerBase<TTextDataManager> : ManagerBase<TTextDataManager, TextData> where TTextDataManager : ManagerBase<TTextDataManager, TextData>, new()
    {
        public TextDataManagerBase(string databaseName, int managerVersion) : base(databaseName, managerVersion)
        {
        }

        public static string Change(int idnt, Region region)
        {
            // The int is formatted with ToString, so it matches only ids stored as the same
            // digits. For example, 7 looks up "7" and would not match "07".
            string key = idnt.ToString();
            return Change(key, region);
        }

        public static string Change(string idnt, Region region)
        {
            // With both flags true, an unknown id logs a warning and returns the id unchanged, so
            // the caller shows the raw key instead of failing.
            if (DataDefine.IsNoTextError && !ContainsId(idnt))
            {
                if (DataDefine.IsNoTextWarning)
                {
                    UnityEngine.Debug.LogWarning(string.Format("TEXT_CHANGE not found idnt=[{0}]", idnt));
                }
                return idnt;
            }

            TextData textData = Get(idnt);
            // A known entry with no label for this region also falls back to the id, without a
            // warning.
            return textData.labels.ContainsKey(region) ? textData.labels[region] : idnt;
        }

        public static string Change(string idnt)
        {
            // Uses the current region from MasterDataManager.Region, so the same key can yield
            // different text after the region changes.
            Region region = MasterDataManager.Region;
            return Change(idnt, region);
        }

        public static string Change(int idnt)
        {
            Region region = MasterDataManager.Region;
            return Change(idnt, region);
        }

        public static bool IsValid
        {
            get
            {
                foreach (TextData data in AllData)
                {
                    return data.IsValid;
                }
                return false;
            }
        }
    }
}
