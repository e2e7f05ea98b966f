/*
 * Defines tactics weight records, each pairing a tactics_id with five weight columns, and their
 * manager.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class TacticsWeightData : DataBasis
    {
        /// <summary>
        /// These fields are readonly and are filled by SetupData reflection. All seven names must
        /// be column keys, or the row throws.
        /// </summary>
        public readonly int tactics_weight_id;
        public readonly int tactics_id;
        public readonly int tactics_id1_weight;
        public readonly int tactics_id2_weight;
        public readonly int tactics_id3_weight;
        public readonly int tactics_id4_weight;
        public readonly int tactics_id5_weight;

        private TacticsWeightData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected TacticsWeightData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class TacticsWeights : ManagerBase<TacticsWeights, TacticsWeightData>
    {
        /// <summary>
        /// The third argument, "tactics_weight_id", matches the record's first field name.
        /// </summary>
        public TacticsWeights() : base("tactics_weights", 1, "tactics_weight_id")
        {
        }
    }
}
