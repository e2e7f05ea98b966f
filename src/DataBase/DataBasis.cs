/*
 * Base class for table records. The static SetupData fills an object's fields from one CSV row by
 * matching each field name to a column index, converts each cell to the field's type, and then
 * calls AfterSetup. Binary serialization is passed to SerializeHelper, and ToString is passed to
 * Utility.ToDefaultString.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Reflection;

namespace DataBase
{
    [System.Serializable]
    abstract public class DataBasis : ISerializable, IDataAfterSetup
    {
        public DataBasis()
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.GetObjectData(this, info, context);
        }

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }

        public virtual void AfterSetup()
        {
        }

        public void SetupData(string[,] csv, int line, IDictionary columnDic)
        {
            SetupData(this, csv, line, columnDic);
        }

        /// <summary>
        /// This method is static, so it can fill any object, not only DataBasis subclasses. It
        /// throws before any field is touched if columnDic is null.
        /// </summary>
        public static void SetupData(object obj, string[,] csv, int line, IDictionary columnDic)
        {
            Type type = obj.GetType();

            if (null == columnDic)
            {
                throw new Exception("columnDic is null");
            }

            // The flags include private and readonly instance fields, and reflection can still
            // assign both kinds.
            FieldInfo[] fieldList = type.GetFields(BindingFlags.Public| BindingFlags.NonPublic| BindingFlags.Instance);
            foreach (FieldInfo field in fieldList)
            {
                Type fieldType = field.FieldType;

                string fieldName = field.Name;

                if (field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }

                // Each field without NonSerialized must have a column. A missing one aborts the
                // row with an exception that names both the field and the type.
                if (!columnDic.Contains(fieldName))
                {
                    throw new Exception(string.Format("not found column-name=[{0}] in {1}", fieldName, type.Name));
                }
                else
                {
                    // The dictionary values must be boxed ints. An empty or null cell is skipped,
                    // so the field keeps its default (0 or null).
                    int column = (int)columnDic[fieldName];
                    string source = csv[line, column];
                    if (!String.IsNullOrEmpty(source))
                    {
                        try
                        {
                            // Enum fields take the numeric value, so a cell of "2" converts and an
                            // enum member name does not. Other types go through
                            // Convert.ChangeType, which parses numbers with the current culture.
                            object value = fieldType.IsEnum ? Convert.ToInt32(source) : Convert.ChangeType(source, fieldType);
                            field.SetValue(obj, value);
                        }
                        catch(Exception e)
                        {
                            throw new Exception(string.Format("fail set source=[{0}] fieldType={1} column-name=[{2}] in {3} e={4}",
                                source, fieldType, fieldName, type.Name, e));
                        }
                    }
                }
            }

            // This runs after every field is set, so AfterSetup overrides can derive values from
            // the loaded fields. For any DataBasis the check is true.
            if (typeof(IDataAfterSetup).IsAssignableFrom(type))
            {
                ((IDataAfterSetup)obj).AfterSetup();
            }
        }
    }
}
