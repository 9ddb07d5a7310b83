/*
 * Byte request methods: none, GET or POST, numbered zero to two.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfRequestMethod : byte
    {
        None = 0,
        Get = 1,
        Post = 2
    }
}
