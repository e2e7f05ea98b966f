/*
 * Defines a tactics record filled from a CSV row by DataBasis.SetupData, and the Tactics manager
 * that holds the records.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class TacticData : DataBasis
    {
        /// <summary>
        /// These fields are readonly, so reflection in SetupData or the serialization constructor
        /// sets them. Each field name must match a column. An empty cell leaves 0, or null for
        /// name.
        /// </summary>
        public readonly int tactics_id;
        public readonly string name;
        public readonly int easy_to_foul;
        public readonly int inside_shoot;
        public readonly int outside_shoot;
        public readonly int dribble;
        public readonly int pass;
        public readonly int rebound;
        public readonly int block;
        public readonly int steal;
        public readonly int passcut;
        public readonly int player_type_outside_shoot;
        public readonly int player_type_inside_shoot;
        public readonly int player_type_dribble;
        public readonly int player_type_pass;
        public readonly int player_type_first_break;
        public readonly int player_type_allround;

        /// <summary>
        /// Outside code cannot create a record with new.
        /// </summary>
        private TacticData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected TacticData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class Tactics : ManagerBase<Tactics, TacticData>
    {
        /// <summary>
        /// The third argument, "tactics_id", matches the record's first field name.
        /// </summary>
        public Tactics() : base("tactics", 1, "tactics_id")
        {
        }
    }
}
