/*
 * A line style source that yields a concrete ISwfLineStyle for a given ratio.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfMorphLineStyle
    {
        ISwfLineStyle ToLineStyle(ushort ratio);
    }
}
