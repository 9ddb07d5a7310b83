/*
 * Byte value-type tags: ten consecutive tags from zero to nine, then Unknown and Object at 128 and
 * 129.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfDataType : byte
    {
        String = 0,
        Single = 1,
        Null = 2,
        Undefined = 3,
        Register = 4,
        Boolean = 5,
        Double = 6,
        Int32 = 7,
        ConstantIndex8 = 8,
        ConstantIndex16 = 9,
        Unknown = 128,
        Object = 129
    }
}
