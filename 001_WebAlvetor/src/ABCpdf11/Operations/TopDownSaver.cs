/*
 * Switches a Doc to bottom-up coordinates measured in points, remembering the previous settings.
 * Restore must be called afterwards to put those settings back.
 */
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Xdoc;

namespace WebAlvetor.ABCpdf11.Operations
{
    internal sealed class TopDownSaver
    {
        private Doc doc;
        private bool topDown;
        private UnitType units;
        private TopDownSaver() { }
        public TopDownSaver(Doc doc)
        {
            this.doc = doc;
            topDown = doc.TopDown;
            units = doc.Units;
            if (topDown) doc.TopDown = false;
            if (units != UnitType.Points) doc.Units = UnitType.Points;
        }
        public void Restore()
        {
            // Only the settings that the constructor changed are written back.
            if (topDown) doc.TopDown = topDown;
            if (units != UnitType.Points) doc.Units = units;
        }
    }
}
