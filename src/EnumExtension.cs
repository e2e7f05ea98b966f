using System;
using System.ComponentModel;
using System.Linq;

public static class EnumExtension
{
    /// <summary>
    /// Get Description from Enum.
    /// <para>Enum is elements are not decorated "Description" method return null.</para>
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetDescription(this Enum value)
    {
        // Returns null when the value has no name, such as combined flags or undefined numbers, or
        // has no Description.
        Type type = value.GetType();
        string name = Enum.GetName(type, value);
        if (name != null)
        {
            System.Reflection.FieldInfo field = type.GetField(name);
            if (field != null)
            {
                DescriptionAttribute attr =
                       Attribute.GetCustomAttribute(field,
                         typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attr != null)
                {
                    return attr.Description;
                }
            }
        }
        return null;
    }

}
