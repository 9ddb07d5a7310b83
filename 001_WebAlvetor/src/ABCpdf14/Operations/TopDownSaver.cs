/*
 * Switches a Doc to bottom-up coordinates in points while an operation runs, remembering the
 * previous settings. Restore puts back only the settings the constructor actually changed.
 */
namespace WebAlvetor.ABCpdf14.Operations
{
    internal sealed class TopDownSaver
    {
        private Doc m_doc;
        private bool m_topdown;
        private UnitType m_units;
        private TopDownSaver() { }
        public TopDownSaver(Doc doc)
        {
            m_doc = doc;
            m_topdown = doc.TopDown;
            m_units = doc.Units;
            if (m_topdown) doc.TopDown = false;
            if (m_units != UnitType.Points) doc.Units = UnitType.Points;
        } 
        public void Restore()
        {
            if (m_topdown) m_doc.TopDown = m_topdown;
            if (m_units != UnitType.Points) m_doc.Units = m_units;
        }
    }
}
