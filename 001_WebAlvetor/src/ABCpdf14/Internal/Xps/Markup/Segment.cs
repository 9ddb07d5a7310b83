/*
 * Base for path figure segments, adding a stroke flag that defaults to true.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

internal abstract class Segment : Element {
    private bool isStroked = true;

    protected Segment() { }

    public bool IsStroked {
        get => isStroked;
        set => isStroked = value;
    }
}
