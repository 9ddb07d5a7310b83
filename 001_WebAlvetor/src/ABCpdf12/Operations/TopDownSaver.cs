/*
 * Switches a Doc to bottom-up coordinates in points while the saver is in use, recording the
 * previous settings so Restore can put them back.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    internal sealed class TopDownSaver
    {
        Doc m_doc;
        bool m_savedTopDown;
        UnitType m_savedUnits;

        private TopDownSaver()
        {
            // we don't want this to have a parameterless constructor
        }

        public TopDownSaver(Doc doc)
        {
            m_doc = doc;
            m_savedTopDown = doc.TopDown;
            m_savedUnits = doc.Units;
            if (m_savedTopDown)
                doc.TopDown = false;
            if (m_savedUnits != UnitType.Points)
                doc.Units = UnitType.Points;
        }

        /// <summary>
        /// Only the settings the constructor changed are written back.
        /// </summary>
        public void Restore()
        {
            if (m_savedTopDown)
                m_doc.TopDown = m_savedTopDown;
            if (m_savedUnits != UnitType.Points)
                m_doc.Units = m_savedUnits;

        }
    }
}
