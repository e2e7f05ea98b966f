/*
 * Defines uniform records, each holding a folder and file, plus color, size and offset values for
 * the front and back, and the Uniforms manager that holds them.
 */
using System.Runtime.Serialization;

namespace DataBase
{
    [System.Serializable]
    public class UniformData : DataBasis
    {
        public readonly int uniform_id;
        /// <summary>
        /// An empty cell leaves a string field null rather than an empty string.
        /// </summary>
        public readonly string folder;
        public readonly string file;
        public readonly string front_color;
        /// <summary>
        /// Float cells are parsed by Convert.ChangeType with the current culture, so the decimal
        /// separator in the CSV has to match that culture.
        /// </summary>
        public readonly float front_width;
        public readonly float front_height;
        public readonly float front_offset_u;
        public readonly float front_offset_v;
        public readonly string back_color;
        public readonly float back_width;
        public readonly float back_height;
        public readonly float back_offset_u;
        public readonly float back_offset_v;

        private UniformData()
        {
        }

        /// <summary>
        /// The binary formatter calls this through ISerializable. SerializeHelper.Constructor
        /// restores the fields.
        /// </summary>
        protected UniformData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.Constructor(this, info, context);
        }
    }

    public class Uniforms : ManagerBase<Uniforms, UniformData>
    {
        /// <summary>
        /// The third argument, "uniform_id", matches the record's first field name.
        /// </summary>
        public Uniforms() : base("uniforms", 1, "uniform_id")
        {
        }
    }
}
