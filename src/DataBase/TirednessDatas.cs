/*
 * Defines tiredness records, each with a stamina threshold and stat values, and a lookup that
 * picks the first record whose threshold the given value reaches.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class TirednessData : DataBasis
    {
        /// <summary>
        /// These fields are readonly and are filled by SetupData reflection. Each field name must
        /// be a column key.
        /// </summary>
        public readonly int tiredness_id;
        public readonly int stamina;
        public readonly int inside_shoot;
        public readonly int outside_shoot;
        public readonly int dribble;
        public readonly int pass;
        public readonly int rebound;
        public readonly int block;
        public readonly int steal;
        public readonly int passcut;

        private TirednessData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected TirednessData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class Tiredness : ManagerBase<Tiredness, TirednessData>
    {
        public Tiredness() : base("tiredness", 1, "tiredness_id")
        {
        }

        public static TirednessData GetTirednessData(int _per)
        {
            // The lookup returns the first record in AllData order whose stamina is less than or
            // equal to _per, so the result depends on that order. For example, with thresholds 70,
            // 40, 0 in that order, a _per of 55 gives the 40 row, and a _per of -1 gives null.
            foreach(TirednessData data in AllData)
            {
                if(_per >= data.stamina)
                {
                    return data;
                }
            }

            return null;
        }
    }
}
