/*
 * Tallies award counts from network award records into two id-to-count tables, one keyed by player
 * id and one by item id. The constructor builds both tables, empties them, then folds in the
 * optional records; ParseAwards can be called again later and adds into the same totals. The
 * nested Element wraps a dictionary: Add sums counts for a repeated id, AllKeys hands out the ids
 * as an array, and GetCountOf looks a count up. ToString prints both tables for logging.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace RENLEZA.Championship
{
    [System.Serializable]
    public class Awards
    {
        /// <summary>
        /// When awards is null, both tables stay empty.
        /// </summary>
        public Awards(IEnumerable<Network.AwardData> awards = null)
        {
            m_players = new Element();
            m_items = new Element();

            ClearAwards();
            ParseAwards(awards);
        }

        /// <summary>
        /// Gets player's award items.
        /// </summary>
        public Awards.Element Players
        {
            get { return m_players; }
        }

        /// <summary>
        /// Gets item's award items.
        /// </summary>
        public Awards.Element Items
        {
            get { return m_items; }
        }

        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            b.AppendLine(this.GetType().Name);
            b.Append("players: ");
            b.AppendLine(m_players.ToString());
            b.Append("items: ");
            b.AppendLine(m_items.ToString());
            return b.ToString();
        }

        #region Public methods

        public void ParseAwards(IEnumerable<Network.AwardData> awards)
        {
            if (awards == null)
            {
                return;
            }

            // A single record can carry both a player id and an item id; then its cnt is added to
            // both tables.
            foreach (var award in awards)
            {
                // 0の場合はデータ無し
                if (award.player_id != 0)
                {
                    this.Players.Add(award.player_id, award.cnt);
                }
                if (award.item_id != 0)
                {
                    this.Items.Add(award.item_id, award.cnt);
                }
            }
        }

        public void ClearAwards()
        {
            m_players.Clear();
            m_items.Clear();
        }

        #endregion

        #region Members

        private Awards.Element m_players;
        private Awards.Element m_items;

        #endregion

        [System.Serializable]
        public class Element
        {
            /// <summary>
            /// Initializes a new instance of the Element class.
            /// </summary>
            public Element()
            {
                m_dictionary = new Dictionary<int, int>();
            }

            #region Accessor

            /// <summary>
            /// Count;
            /// </summary>
            public int Count
            {
                // The null guard returns 0 if the dictionary is missing.
                get { return m_dictionary != null ? m_dictionary.Count : 0; }
            }

            /// <summary>
            /// All keys;
            /// </summary>
            public int[] AllKeys
            {
                get
                {
                    // Each read allocates a new array in the dictionary's key order, so a loop
                    // that reads AllKeys per iteration copies the keys every time.
                    var array = new int[m_dictionary.Count];
                    m_dictionary.Keys.CopyTo(array, 0);
                    return array;
                }
            }
            #endregion

            public void Clear()
            {
                m_dictionary.Clear();
            }

            public void Add(int id, int count)
            {
                // Repeated ids accumulate: Add(5, 2) then Add(5, 3) leaves id 5 with a count of 5.
                if (m_dictionary.ContainsKey(id))
                {
                    m_dictionary[id] += count;
                }
                else
                {
                    m_dictionary.Add(id, count);
                }
            }

            public int GetCountOf(int id)
            {
                // An unknown id logs and returns 0, so callers cannot tell an absent id from one
                // whose total is 0.
                if (!m_dictionary.ContainsKey(id))
                {
                    Debug.Log("an ID '" + id + "' is not exists.");
                    return 0;
                }
                return m_dictionary[id];
            }

            public override string ToString()
            {
                StringBuilder b = new StringBuilder();
                b.AppendLine(this.GetType().Name);

                foreach (var id in m_dictionary.Keys)
                {
                    b.AppendLine("ID '" + id + "', " + GetCountOf(id));
                }
                return b.ToString();
            }

            #region SerializeField members
            [SerializeField]
            private Dictionary<int, int> m_dictionary;
            #endregion
        }
    }
}
