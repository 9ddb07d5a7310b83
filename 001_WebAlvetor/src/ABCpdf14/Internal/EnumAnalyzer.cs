/*
 * Produces text for an enum type T: its bare type name, a "Type.Member" string for one value, and
 * a const enum declaration listing each member with its integer value.
 */
using System;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
    static class EnumAnalyzer<T>
    {
        public static String GetEnumName()
        {
            Type enumType = typeof(T);
            if (!enumType.IsEnum)
            {
                throw new GraphicsException("Tried to decode an enum type that isn't an enum");

            }
            return enumType.Name;
        }

        public static String WriteTypeAndValueString(T anEnum)
        {
            // Enum.GetName returns null for a value with no named member, and concatenation treats
            // null as empty, so such a value yields "Name." with nothing after the dot.
            return GetEnumName() + "." + Enum.GetName(typeof(T), anEnum);
        }

        public static void WriteAsJavascipt(StringBuilder sb, Indent i)
        {
            sb.Append(i.String).Append("export const enum ").Append(GetEnumName()).Append(" ").Append(i.OpenBlock(1));
            foreach (var enumValue in Enum.GetValues(typeof(T)))
            {
                sb.Append(i.String).Append(enumValue).Append(":").Append(Convert.ToInt32(enumValue)).Append(",");
            }
            sb.Append(i.CloseBlock(2));
        }
    }
}
