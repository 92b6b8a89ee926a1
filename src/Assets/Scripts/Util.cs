using System;
using System.ComponentModel;

public static class Util
{
    public static string GetEnumDescription(this Enum value)
    {
        object[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        if (attributes.Length > 0)
        {
            return ((DescriptionAttribute)attributes[0]).Description;
        }
        return value.ToString();
    }
}
