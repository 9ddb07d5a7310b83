/*
 * Native size given by two ints, cx and cy.
 */
namespace WebAlvetor.Ole.Interop
{
    internal struct SIZE
    {
        public int cx;
        public int cy;
    }
}
