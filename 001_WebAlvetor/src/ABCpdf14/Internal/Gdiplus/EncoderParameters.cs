/*
 * Carries an encoder quality setting and converts it to the native struct. ToStruct clamps
 * negative quality to 0, so it yields values from 0 through int.MaxValue, while Null uses
 * 2147483648, a value ToStruct never produces.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gdiplus
{
    internal sealed class EncoderParameters
    {
        public EncoderParameters() { }

        internal struct Struct
        {
            public uint Quality;
        }

        internal static Struct Null
        {
            get
            { // returns default value
                Struct s = new Struct() { Quality = (uint)int.MaxValue + 1u };
                return s;
            }
        }

        internal Struct ToStruct()
        { // converts .net type into native type
            Struct s = new Struct() { Quality = (uint)(Quality >= 0 ? Quality : 0) };
            return s;
        }

        public int Quality;
    }
}
